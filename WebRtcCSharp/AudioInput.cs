/*
 * Forwards calls to a native audio input object keyed by device name: devices can be added,
 * removed, checked and listed, and UpdateFrame hands 16-bit samples for a named device together
 * with their rate and channel count. Every call passes the stored native pointer and rethrows any
 * pending native exception before returning. No public constructor exists, so instances come from
 * the internal pointer constructor.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

public class AudioInput : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal AudioInput(global::System.IntPtr cPtr, bool cMemoryOwn) {
    // Ownership is fixed at construction; only an owning wrapper deletes the native object in
    // Dispose.
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(AudioInput obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~AudioInput() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          WebRtcSwigPINVOKE.delete_AudioInput(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual void AddDevice(string name) {
    WebRtcSwigPINVOKE.AudioInput_AddDevice(swigCPtr, name);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void RemoveDevice(string name) {
    WebRtcSwigPINVOKE.AudioInput_RemoveDevice(swigCPtr, name);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual StringVector GetDevices() {
    // The StringVector is created as owner of the native result, so the caller should dispose it.
    StringVector ret = new StringVector(WebRtcSwigPINVOKE.AudioInput_GetDevices(swigCPtr), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int UpdateFrame(string name, int sample_rate, int channels, short [] data, int length) {
    // length goes to native code beside data without any check on this side, and the int result is
    // returned unchanged.
    int ret = WebRtcSwigPINVOKE.AudioInput_UpdateFrame(swigCPtr, name, sample_rate, channels, data, length);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool HasDevice(string name) {
    bool ret = WebRtcSwigPINVOKE.AudioInput_HasDevice(swigCPtr, name);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
