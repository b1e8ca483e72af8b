/*
 * Exposes a native device entry as two read-only strings, name and id; each read calls into native
 * code again and rethrows any pending native error. MediaDeviceVector hands out each entry as a
 * new owning wrapper, so each one must be disposed on its own.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// A native audio device: a display name and the id used to select it.
/// </summary>
public class MediaDevice : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal MediaDevice(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(MediaDevice obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MediaDevice() {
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
          WebRtcSwigPINVOKE.delete_MediaDevice(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public string name {
    get {
      // The string is marshaled into a new managed string, and then the pending-exception check
      // runs before it is returned.
      string ret = WebRtcSwigPINVOKE.MediaDevice_name_get(swigCPtr);
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

  public string id {
    get {
      string ret = WebRtcSwigPINVOKE.MediaDevice_id_get(swigCPtr);
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }

}

}
