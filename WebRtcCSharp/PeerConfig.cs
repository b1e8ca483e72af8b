namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Native peer configuration: connectivity servers and the identity of the peer.
/// </summary>
public class PeerConfig : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PeerConfig(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PeerConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PeerConfig() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          WebRtcSwigPINVOKE.delete_PeerConfig(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// A non-owning view of the native server list: servers added through it change this config.
  /// </summary>
  public IceServers servers {
    get {
      IntPtr cPtr = WebRtcSwigPINVOKE.PeerConfig_servers_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new IceServers(cPtr, false);
    }
  }

  /// <summary>
  /// The native side copies the values, so later changes to value do not reach this config.
  /// </summary>
  public PeerIdentity identity {
    set {
      WebRtcSwigPINVOKE.PeerConfig_identity_set(swigCPtr, PeerIdentity.getCPtr(value));
    }
  }

  public PeerConfig() : this(WebRtcSwigPINVOKE.new_PeerConfig(), true) {
  }

}

}
