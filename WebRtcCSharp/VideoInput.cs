/*
 * Wraps a native video input object held through a handle, so that named devices can be added, fed
 * frames and removed. Frames come either from a managed byte array, pinned for the call, or from a
 * raw pointer. After each native call, an exception the native side left pending is rethrown here.
 * Dispose deletes the native object only when this wrapper owns it.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

public class VideoInput : global::System.IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native object.
  /// </summary>
  internal VideoInput(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(VideoInput obj) {
    // A null wrapper yields a zero handle, so native calls get IntPtr.Zero.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~VideoInput() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock and the zero-handle check mean that repeated or concurrent Dispose calls delete the
    // native object at most once.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          WebRtcSwigPINVOKE.delete_VideoInput(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual void AddDevice(string name, int width, int height, int fps) {
    WebRtcSwigPINVOKE.VideoInput_AddDevice(swigCPtr, name, width, height, fps);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool UpdateFrame(string name, byte[] dataPtr, int length, int width, int height, ImageFormat type, int rotation, bool firstRowIsBottom) {
    unsafe {
      // The array is pinned only inside this block, so the pointer is valid only during the native
      // call.
      fixed (byte* dataPtrPinned = dataPtr) {
        bool ret = WebRtcSwigPINVOKE.VideoInput_UpdateFrame(swigCPtr, name, (IntPtr)dataPtrPinned, length, width, height, (int)type, rotation, firstRowIsBottom);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      }
    }
  }

  /// <summary>
  /// The caller must keep ptr valid for length bytes for the duration of the call.
  /// </summary>
  public virtual bool UpdateFrame2(string name, IntPtr ptr, int length, int width, int height, ImageFormat type, int rotation, bool firstRowIsBottom) {
    bool ret = WebRtcSwigPINVOKE.VideoInput_UpdateFrame2(swigCPtr, name, ptr, length, width, height, (int)type, rotation, firstRowIsBottom);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void RemoveDevice(string name) {
    WebRtcSwigPINVOKE.VideoInput_RemoveDevice(swigCPtr, name);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
