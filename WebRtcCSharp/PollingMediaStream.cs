/*
 * Wraps a native media stream object in a managed class whose methods each forward to one P/Invoke
 * entry in WebRtcSwigPINVOKE, passing the stored handle. The static CreateLocal and CreateRemote
 * build new streams and return them inside an owning PollingMediaStreamRef. The instance methods
 * query tracks, set mute and volume, and poll video frames and queued audio frames. Calls that can
 * report a native error check SWIGPendingException afterwards and rethrow the error in managed
 * code.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class PollingMediaStream : RefCountInterface {
  /// <summary>
  /// Handle to this class's own native pointer, kept apart from the upcast pointer given to the
  /// base class; Dispose sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer converted by PollingMediaStream_SWIGUpcast, while swigCPtr
  /// keeps the unconverted one, because every method here passes swigCPtr to native entries that
  /// take this type.
  /// </summary>
  internal PollingMediaStream(IntPtr cPtr, bool cMemoryOwn) : base(WebRtcSwigPINVOKE.PollingMediaStream_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PollingMediaStream obj) {
    // A null wrapper maps to a zero handle, so callers can pass null through as a null native
    // pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // The inherited ownership flag is cleared before the delete, under the lock, so a repeated or
    // concurrent Dispose deletes the native object at most once. The handle is zeroed whether or
    // not this wrapper owned the object, and the base class then runs its own cleanup.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          WebRtcSwigPINVOKE.delete_PollingMediaStream(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public static PollingMediaStreamRef CreateLocal(RTCPeerConnectionFactoryRef factory, SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t stream, SWIGTYPE_p_rtc__scoped_refptrT_webrtc__VideoTrackSourceInterface_t res_video, MediaConfig config) {
    PollingMediaStreamRef ret;
    // The returned reference is created with ownership set to true, so it is the caller's to
    // dispose.
    ret = new PollingMediaStreamRef(WebRtcSwigPINVOKE.PollingMediaStream_CreateLocal(RTCPeerConnectionFactoryRef.getCPtr(factory), SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t.getCPtr(stream), SWIGTYPE_p_rtc__scoped_refptrT_webrtc__VideoTrackSourceInterface_t.getCPtr(res_video), MediaConfig.getCPtr(config)), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static PollingMediaStreamRef CreateRemote(RTCPeerConnectionFactoryRef factory, MediaConfig config) {
    PollingMediaStreamRef ret;
    ret = new PollingMediaStreamRef(WebRtcSwigPINVOKE.PollingMediaStream_CreateRemote(RTCPeerConnectionFactoryRef.getCPtr(factory), MediaConfig.getCPtr(config)), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t GetInternal() {
    return new SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t(WebRtcSwigPINVOKE.PollingMediaStream_GetInternal(swigCPtr), true);
  }

  public void UpdateTrack(SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamTrackInterface_t track) {
    WebRtcSwigPINVOKE.PollingMediaStream_UpdateTrack(swigCPtr, SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamTrackInterface_t.getCPtr(track));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool HasVideoTrack() {
    bool ret = WebRtcSwigPINVOKE.PollingMediaStream_HasVideoTrack(swigCPtr);
    return ret;
  }

  public bool HasActiveVideoTrack() {
    bool ret = WebRtcSwigPINVOKE.PollingMediaStream_HasActiveVideoTrack(swigCPtr);
    return ret;
  }

  public bool HasAudioTrack() {
    bool ret = WebRtcSwigPINVOKE.PollingMediaStream_HasAudioTrack(swigCPtr);
    return ret;
  }

  public bool IsMute() {
    bool ret = WebRtcSwigPINVOKE.PollingMediaStream_IsMute(swigCPtr);
    return ret;
  }

  public void SetMute(bool value) {
    WebRtcSwigPINVOKE.PollingMediaStream_SetMute(swigCPtr, value);
  }

  public void SetVolume(double volume) {
    WebRtcSwigPINVOKE.PollingMediaStream_SetVolume(swigCPtr, volume);
  }

  public uint CalculateByteSize(ImageFormat type) {
    // The enum crosses to native code as its int value.
    uint ret = WebRtcSwigPINVOKE.PollingMediaStream_CalculateByteSize(swigCPtr, (int)type);
    return ret;
  }

  public unsafe uint GetImageData(ImageFormat type, byte[] ptrToBuffer, uint bufferByteLength) {
    // fixed pins the array so the garbage collector can't move it while native code writes into
    // it; a null or empty array yields a null pointer. bufferByteLength is not checked against
    // ptrToBuffer.Length here, so it must not exceed the array's length.
    fixed (byte* bufferPtr = ptrToBuffer) {
      uint ret = WebRtcSwigPINVOKE.PollingMediaStream_GetImageData(swigCPtr, (int)type, (IntPtr)bufferPtr, bufferByteLength);
      return ret;
    }
  }

  public bool HasFrame() {
    bool ret = WebRtcSwigPINVOKE.PollingMediaStream_HasFrame(swigCPtr);
    return ret;
  }

  public LazyFrame GetFrame() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PollingMediaStream_GetFrame(swigCPtr);
    // A zero native pointer gives null; any other pointer is wrapped in a LazyFrame that owns the
    // native object.
    LazyFrame ret = (cPtr == IntPtr.Zero) ? null : new LazyFrame(cPtr, true);
    return ret;
  }

  public void FreeCurrentImage() {
    WebRtcSwigPINVOKE.PollingMediaStream_FreeCurrentImage(swigCPtr);
  }

  public int GetWidth() {
    int ret = WebRtcSwigPINVOKE.PollingMediaStream_GetWidth(swigCPtr);
    return ret;
  }

  public int GetHeight() {
    int ret = WebRtcSwigPINVOKE.PollingMediaStream_GetHeight(swigCPtr);
    return ret;
  }

  public int GetRotation() {
    int ret = WebRtcSwigPINVOKE.PollingMediaStream_GetRotation(swigCPtr);
    return ret;
  }

  public AudioFrames DequeueAudioFrames() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PollingMediaStream_DequeueAudioFrames(swigCPtr);
    // As with GetFrame, a zero pointer gives null and any other pointer an owning AudioFrames.
    AudioFrames ret = (cPtr == IntPtr.Zero) ? null : new AudioFrames(cPtr, true);
    return ret;
  }

  public SWIGTYPE_p_rtc__scoped_refptrT_PollingAudioTrack_t GetAudioTrack() {
    // No zero check here, unlike GetFrame: an owning wrapper is returned whatever pointer comes
    // back.
    return new SWIGTYPE_p_rtc__scoped_refptrT_PollingAudioTrack_t(WebRtcSwigPINVOKE.PollingMediaStream_GetAudioTrack(swigCPtr), true);
  }

  public SWIGTYPE_p_rtc__scoped_refptrT_PollingVideoTrack_t GetVideoTrack() {
    return new SWIGTYPE_p_rtc__scoped_refptrT_PollingVideoTrack_t(WebRtcSwigPINVOKE.PollingMediaStream_GetVideoTrack(swigCPtr), true);
  }

}

}
