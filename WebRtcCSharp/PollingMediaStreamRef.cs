/*
 * Wraps a native reference holder for a PollingMediaStream; the managed side owns the holder and
 * deletes it once, through Dispose or the finalizer. The constructors build a new native holder in
 * one of four ways: empty, from a nullptr-type argument, around a raw PollingMediaStream, or as a
 * copy of another holder. get, __ref__, __deref__ and release hand back PollingMediaStream
 * wrappers that don't own the stream. Most other methods mirror PollingMediaStream one for one,
 * each calling a PollingMediaStreamRef_ entry with the holder's handle, and AddRef and Release
 * forward to native calls of the same names.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class PollingMediaStreamRef : IDisposable {
  /// <summary>
  /// Handle to the native holder, not to the stream itself; it becomes zero once disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native holder; every construction of this type in this
  /// document passes true.
  /// </summary>
  protected bool swigCMemOwn;

  internal PollingMediaStreamRef(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }
  internal static HandleRef getCPtr(PollingMediaStreamRef obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs only if Dispose() was never called, since Dispose() suppresses
  /// finalization.
  /// </summary>
  ~PollingMediaStreamRef() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Under the lock, the flag is cleared before delete_PollingMediaStreamRef, so a second Dispose
    // from user code or the finalizer finds nothing to free. The handle is then zeroed, and later
    // calls pass a zero handle.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          WebRtcSwigPINVOKE.delete_PollingMediaStreamRef(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public PollingMediaStreamRef() : this(WebRtcSwigPINVOKE.new_PollingMediaStreamRef__SWIG_0(), true) {
  }

  public PollingMediaStreamRef(SWIGTYPE_p_std__nullptr_t arg0) : this(WebRtcSwigPINVOKE.new_PollingMediaStreamRef__SWIG_1(SWIGTYPE_p_std__nullptr_t.getCPtr(arg0)), true) {
    // The check runs after the chained constructor has stored the new handle, so a native error is
    // rethrown from inside the constructor.
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// p may be null, which getCPtr turns into a zero pointer.
  /// </summary>
  public PollingMediaStreamRef(PollingMediaStream p) : this(WebRtcSwigPINVOKE.new_PollingMediaStreamRef__SWIG_2(PollingMediaStream.getCPtr(p)), true) {
  }

  public PollingMediaStreamRef(PollingMediaStreamRef r) : this(WebRtcSwigPINVOKE.new_PollingMediaStreamRef__SWIG_3(PollingMediaStreamRef.getCPtr(r)), true) {
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public PollingMediaStream get() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PollingMediaStreamRef_get(swigCPtr);
    // Created with ownership false, so the returned wrapper won't call delete_PollingMediaStream;
    // a zero pointer gives null.
    PollingMediaStream ret = (cPtr == IntPtr.Zero) ? null : new PollingMediaStream(cPtr, false);
    return ret;
  }

  public PollingMediaStream __ref__() {
    // Unlike get and __deref__, there is no zero check here: a wrapper is returned even around a
    // zero pointer.
    return new PollingMediaStream(WebRtcSwigPINVOKE.PollingMediaStreamRef___ref__(swigCPtr), false);
  }

  public PollingMediaStream __deref__() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PollingMediaStreamRef___deref__(swigCPtr);
    PollingMediaStream ret = (cPtr == IntPtr.Zero) ? null : new PollingMediaStream(cPtr, false);
    return ret;
  }

  public PollingMediaStream release() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PollingMediaStreamRef_release(swigCPtr);
    // The returned wrapper doesn't own the stream, so disposing it won't delete the native stream.
    PollingMediaStream ret = (cPtr == IntPtr.Zero) ? null : new PollingMediaStream(cPtr, false);
    return ret;
  }

  public void swap(SWIGTYPE_p_p_PollingMediaStream pp) {
    WebRtcSwigPINVOKE.PollingMediaStreamRef_swap__SWIG_0(swigCPtr, SWIGTYPE_p_p_PollingMediaStream.getCPtr(pp));
  }

  public void swap(PollingMediaStreamRef r) {
    // r is passed by handle, so a null r reaches native code as a zero pointer; native errors are
    // rethrown.
    WebRtcSwigPINVOKE.PollingMediaStreamRef_swap__SWIG_1(swigCPtr, PollingMediaStreamRef.getCPtr(r));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This is an instance method, unlike the static PollingMediaStream.CreateLocal: this holder's
  /// handle goes first, and the result is a new owning holder.
  /// </summary>
  public PollingMediaStreamRef CreateLocal(RTCPeerConnectionFactoryRef factory, SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t stream, SWIGTYPE_p_rtc__scoped_refptrT_webrtc__VideoTrackSourceInterface_t res_video, MediaConfig config) {
    PollingMediaStreamRef ret;
    ret = new PollingMediaStreamRef(WebRtcSwigPINVOKE.PollingMediaStreamRef_CreateLocal(swigCPtr, RTCPeerConnectionFactoryRef.getCPtr(factory), SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t.getCPtr(stream), SWIGTYPE_p_rtc__scoped_refptrT_webrtc__VideoTrackSourceInterface_t.getCPtr(res_video), MediaConfig.getCPtr(config)), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public PollingMediaStreamRef CreateRemote(RTCPeerConnectionFactoryRef factory, MediaConfig config) {
    PollingMediaStreamRef ret;
    ret = new PollingMediaStreamRef(WebRtcSwigPINVOKE.PollingMediaStreamRef_CreateRemote(swigCPtr, RTCPeerConnectionFactoryRef.getCPtr(factory), MediaConfig.getCPtr(config)), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t GetInternal() {
    return new SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t(WebRtcSwigPINVOKE.PollingMediaStreamRef_GetInternal(swigCPtr), true);
  }

  public void UpdateTrack(SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamTrackInterface_t track) {
    WebRtcSwigPINVOKE.PollingMediaStreamRef_UpdateTrack(swigCPtr, SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamTrackInterface_t.getCPtr(track));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool HasVideoTrack() {
    bool ret = WebRtcSwigPINVOKE.PollingMediaStreamRef_HasVideoTrack(swigCPtr);
    return ret;
  }

  public bool HasActiveVideoTrack() {
    bool ret = WebRtcSwigPINVOKE.PollingMediaStreamRef_HasActiveVideoTrack(swigCPtr);
    return ret;
  }

  public bool HasAudioTrack() {
    bool ret = WebRtcSwigPINVOKE.PollingMediaStreamRef_HasAudioTrack(swigCPtr);
    return ret;
  }

  public bool IsMute() {
    bool ret = WebRtcSwigPINVOKE.PollingMediaStreamRef_IsMute(swigCPtr);
    return ret;
  }

  public void SetMute(bool value) {
    WebRtcSwigPINVOKE.PollingMediaStreamRef_SetMute(swigCPtr, value);
  }

  public void SetVolume(double volume) {
    WebRtcSwigPINVOKE.PollingMediaStreamRef_SetVolume(swigCPtr, volume);
  }

  public uint CalculateByteSize(ImageFormat type) {
    uint ret = WebRtcSwigPINVOKE.PollingMediaStreamRef_CalculateByteSize(swigCPtr, (int)type);
    return ret;
  }

  public unsafe uint GetImageData(ImageFormat type, byte[] ptrToBuffer, uint bufferByteLength) {
    // Same pinning and length rule as PollingMediaStream.GetImageData: bufferByteLength must not
    // exceed ptrToBuffer.Length.
    fixed (byte* bufferPtr = ptrToBuffer) {
      uint ret = WebRtcSwigPINVOKE.PollingMediaStreamRef_GetImageData(swigCPtr, (int)type, (IntPtr)bufferPtr, bufferByteLength);
      return ret;
    }
  }

  public bool HasFrame() {
    bool ret = WebRtcSwigPINVOKE.PollingMediaStreamRef_HasFrame(swigCPtr);
    return ret;
  }

  public LazyFrame GetFrame() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PollingMediaStreamRef_GetFrame(swigCPtr);
    // A zero pointer gives null; otherwise the caller owns the returned LazyFrame.
    LazyFrame ret = (cPtr == IntPtr.Zero) ? null : new LazyFrame(cPtr, true);
    return ret;
  }

  public void FreeCurrentImage() {
    WebRtcSwigPINVOKE.PollingMediaStreamRef_FreeCurrentImage(swigCPtr);
  }

  public int GetWidth() {
    int ret = WebRtcSwigPINVOKE.PollingMediaStreamRef_GetWidth(swigCPtr);
    return ret;
  }

  public int GetHeight() {
    int ret = WebRtcSwigPINVOKE.PollingMediaStreamRef_GetHeight(swigCPtr);
    return ret;
  }

  public int GetRotation() {
    int ret = WebRtcSwigPINVOKE.PollingMediaStreamRef_GetRotation(swigCPtr);
    return ret;
  }

  public AudioFrames DequeueAudioFrames() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PollingMediaStreamRef_DequeueAudioFrames(swigCPtr);
    AudioFrames ret = (cPtr == IntPtr.Zero) ? null : new AudioFrames(cPtr, true);
    return ret;
  }

  public SWIGTYPE_p_rtc__scoped_refptrT_PollingAudioTrack_t GetAudioTrack() {
    return new SWIGTYPE_p_rtc__scoped_refptrT_PollingAudioTrack_t(WebRtcSwigPINVOKE.PollingMediaStreamRef_GetAudioTrack(swigCPtr), true);
  }

  public SWIGTYPE_p_rtc__scoped_refptrT_PollingVideoTrack_t GetVideoTrack() {
    return new SWIGTYPE_p_rtc__scoped_refptrT_PollingVideoTrack_t(WebRtcSwigPINVOKE.PollingMediaStreamRef_GetVideoTrack(swigCPtr), true);
  }

  public void AddRef() {
    WebRtcSwigPINVOKE.PollingMediaStreamRef_AddRef(swigCPtr);
  }

  public RefCountReleaseStatus Release() {
    // The native int result is cast to RefCountReleaseStatus.
    return (RefCountReleaseStatus)WebRtcSwigPINVOKE.PollingMediaStreamRef_Release(swigCPtr);
  }

}

}
