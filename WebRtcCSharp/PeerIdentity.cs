/*
 * Holds two native integers, groupId and peerId, both write-only from C#. An instance is filled by
 * its setters and then assigned to PeerConfig.identity, which copies the values, so it can be
 * disposed right after that.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Identifies the network (groupId) and connection (peerId) a native peer belongs to. Used in the
/// native log lines only.
/// </summary>
public class PeerIdentity : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PeerIdentity(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PeerIdentity obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PeerIdentity() {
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
          WebRtcSwigPINVOKE.delete_PeerIdentity(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// No getter exists, and no range is checked in C#.
  /// </summary>
  public int groupId {
    set {
      WebRtcSwigPINVOKE.PeerIdentity_groupId_set(swigCPtr, value);
    }
  }

  public int peerId {
    set {
      WebRtcSwigPINVOKE.PeerIdentity_peerId_set(swigCPtr, value);
    }
  }

  public PeerIdentity() : this(WebRtcSwigPINVOKE.new_PeerIdentity(), true) {
  }

}

}
