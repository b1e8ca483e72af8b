namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wrapper over a native local or remote media stream. Frames and audio are pulled by polling.
/// Several owning wrappers may refer to one native stream; each deletes only its own reference.
/// </summary>
public class IPollingMediaStream : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IPollingMediaStream(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IPollingMediaStream obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPollingMediaStream() {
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
          WebRtcSwigPINVOKE.delete_IPollingMediaStream(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual bool HasVideoTrack() {
    bool ret = WebRtcSwigPINVOKE.IPollingMediaStream_HasVideoTrack(swigCPtr);
    return ret;
  }

  public virtual bool HasAudioTrack() {
    bool ret = WebRtcSwigPINVOKE.IPollingMediaStream_HasAudioTrack(swigCPtr);
    return ret;
  }

  public virtual bool IsMute() {
    bool ret = WebRtcSwigPINVOKE.IPollingMediaStream_IsMute(swigCPtr);
    return ret;
  }

  public virtual void SetMute(bool value) {
    WebRtcSwigPINVOKE.IPollingMediaStream_SetMute(swigCPtr, value);
  }

  public virtual void SetVolume(double volume) {
    WebRtcSwigPINVOKE.IPollingMediaStream_SetVolume(swigCPtr, volume);
  }

  /// <summary>
  /// True while a frame is held that FreeCurrentImage has not released yet. Width, height, rotation
  /// and the image calls below refer to that frame.
  /// </summary>
  public virtual bool HasFrame() {
    bool ret = WebRtcSwigPINVOKE.IPollingMediaStream_HasFrame(swigCPtr);
    return ret;
  }

  public virtual void FreeCurrentImage() {
    WebRtcSwigPINVOKE.IPollingMediaStream_FreeCurrentImage(swigCPtr);
  }

  public virtual int GetWidth() {
    int ret = WebRtcSwigPINVOKE.IPollingMediaStream_GetWidth(swigCPtr);
    return ret;
  }

  public virtual int GetHeight() {
    int ret = WebRtcSwigPINVOKE.IPollingMediaStream_GetHeight(swigCPtr);
    return ret;
  }

  public virtual int GetRotation() {
    int ret = WebRtcSwigPINVOKE.IPollingMediaStream_GetRotation(swigCPtr);
    return ret;
  }

  public virtual uint CalculateByteSize(ImageFormat type) {
    uint ret = WebRtcSwigPINVOKE.IPollingMediaStream_CalculateByteSize(swigCPtr, (int)type);
    return ret;
  }

  /// <summary>
  /// The array is pinned only for this call, and a null array passes a null pointer.
  /// bufferByteLength must not exceed ptrToBuffer.Length, for example by sizing the array with
  /// CalculateByteSize for the same format.
  /// </summary>
  public virtual uint GetImageData(ImageFormat type, byte[] ptrToBuffer, uint bufferByteLength) {
    unsafe {
      fixed (byte* bufferPtr = ptrToBuffer) {
        uint ret = WebRtcSwigPINVOKE.IPollingMediaStream_GetImageData(swigCPtr, (int)type, (IntPtr)bufferPtr, bufferByteLength);
        return ret;
      }
    }
  }

  public virtual LazyFrame GetFrame() {
    IntPtr cPtr = WebRtcSwigPINVOKE.IPollingMediaStream_GetFrame(swigCPtr);
    // A zero pointer becomes null. A non-null frame is owned by the returned wrapper.
    LazyFrame ret = (cPtr == IntPtr.Zero) ? null : new LazyFrame(cPtr, true);
    return ret;
  }

  public virtual AudioFrames DequeueAudioFrames() {
    IntPtr cPtr = WebRtcSwigPINVOKE.IPollingMediaStream_DequeueAudioFrames(swigCPtr);
    // Null when no frames are queued. Otherwise the wrapper owns the dequeued frames.
    AudioFrames ret = (cPtr == IntPtr.Zero) ? null : new AudioFrames(cPtr, true);
    return ret;
  }

}

}
