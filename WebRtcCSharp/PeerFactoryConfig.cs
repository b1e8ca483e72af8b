/*
 * Owns a native options object that has no bound members in C#, so a new instance can only be
 * passed with its defaults to PeerFactory.Initialize. It is created and owned by the public
 * constructor and freed once by Dispose or the finalizer.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Options for PeerFactory.Initialize. A new instance holds the native defaults.
/// </summary>
public class PeerFactoryConfig : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PeerFactoryConfig(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PeerFactoryConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PeerFactoryConfig() {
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
          WebRtcSwigPINVOKE.delete_PeerFactoryConfig(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Ownership true: disposing this wrapper deletes the native object.
  /// </summary>
  public PeerFactoryConfig() : this(WebRtcSwigPINVOKE.new_PeerFactoryConfig(), true) {
  }

}

}
