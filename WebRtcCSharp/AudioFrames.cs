/*
 * Wraps a native audio frame object behind a HandleRef. The constructors get a native pointer from
 * WebRtcSwigPINVOKE, and each accessor passes that pointer back to a native function, then
 * rethrows any exception the native side left pending in SWIGPendingException. Dispose runs either
 * explicitly or from the finalizer. It deletes the native object only when this wrapper owns it,
 * then clears the handle, so any later call passes a zero pointer.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

public class AudioFrames : IDisposable {
  /// <summary>
  /// HandleRef ties the native pointer to this wrapper, which keeps the wrapper reachable until
  /// each platform-invoke call using the pointer has returned.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; cleared before the delete so a repeated
  /// Dispose cannot delete twice.
  /// </summary>
  private bool swigCMemOwnBase;

  internal AudioFrames(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(AudioFrames obj) {
    // A null wrapper maps to a zero handle, so native code receives a null pointer instead of the
    // managed side throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~AudioFrames() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock serializes concurrent Dispose calls, so the owner flag is tested and cleared by one
    // caller only.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          WebRtcSwigPINVOKE.delete_AudioFrames(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public AudioFrames() : this(WebRtcSwigPINVOKE.new_AudioFrames__SWIG_0(), true) {
  }

  /// <summary>
  /// Hands the raw sample pointer and its layout to the native constructor as given; the resulting
  /// object is owned, so Dispose deletes it.
  /// </summary>
  public AudioFrames(global::System.IntPtr data, int bits_per_sample, int sample_rate, uint number_of_channels, uint number_of_frames) : this(WebRtcSwigPINVOKE.new_AudioFrames__SWIG_1(data, bits_per_sample, sample_rate, number_of_channels, number_of_frames), true) {
  }

  public uint GetNumberOfChannels() {
    uint ret = WebRtcSwigPINVOKE.AudioFrames_GetNumberOfChannels(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint GetNumberOfFrames() {
    uint ret = WebRtcSwigPINVOKE.AudioFrames_GetNumberOfFrames(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int GetSampleRate() {
    int ret = WebRtcSwigPINVOKE.AudioFrames_GetSampleRate(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint GetArrayLength() {
    uint ret = WebRtcSwigPINVOKE.AudioFrames_GetArrayLength(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes the caller's short array and the length it states to native code, which reports the
  /// outcome as a bool.
  /// </summary>
  public bool GetData(short [] array_ptr, uint array_len) {
    bool ret = WebRtcSwigPINVOKE.AudioFrames_GetData(swigCPtr, array_ptr, array_len);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_std__vectorT_short_t GetRef() {
    // The vector wrapper is built with ownership false, so disposing it never deletes the native
    // vector.
    SWIGTYPE_p_std__vectorT_short_t ret = new SWIGTYPE_p_std__vectorT_short_t(WebRtcSwigPINVOKE.AudioFrames_GetRef(swigCPtr), false);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
