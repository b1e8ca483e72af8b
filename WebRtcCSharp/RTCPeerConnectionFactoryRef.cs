/*
 * Counted native reference to a peer-connection factory. This is the object that
 * RTCPeerConnectionFactory.Create returns. Disposing it, or finalizing it, calls the native delete
 * for the reference once, and only when this wrapper owns it. The factory's operations are
 * repeated here as instance methods, so callers can use the factory without dereferencing first.
 * Each one passes the reference's own pointer to native code, and this includes members that are
 * static on RTCPeerConnectionFactory. get, __deref__ and release return non-owning factory
 * wrappers, so the factory they expose must not outlive this reference. AddRef and Release change
 * the native count directly.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class RTCPeerConnectionFactoryRef : IDisposable {
  /// <summary>
  /// Pointer to the native reference object, not to the factory itself. Reset to zero on dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native reference. Cleared on the first dispose that
  /// deletes it.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Every public constructor delegates here with cMemoryOwn true, so every wrapper created that
  /// way deletes its native reference on dispose.
  /// </summary>
  internal RTCPeerConnectionFactoryRef(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null argument becomes a zero pointer. This lets the copy constructor and swap accept a null
  /// reference without a managed exception.
  /// </summary>
  internal static HandleRef getCPtr(RTCPeerConnectionFactoryRef obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was not called first. It takes the same path with disposing false.
  /// </summary>
  ~RTCPeerConnectionFactoryRef() {
    Dispose(false);
  }

  /// <summary>
  /// Suppressing finalization after the explicit dispose prevents a second pass through
  /// Dispose(false) later.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Ownership is checked and cleared under the lock, so two threads disposing at once cannot both
  /// call the native delete. A non-owning wrapper only zeroes its pointer.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          WebRtcSwigPINVOKE.delete_RTCPeerConnectionFactoryRef(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates an owned native reference. What it points to is decided by the native constructor.
  /// </summary>
  public RTCPeerConnectionFactoryRef() : this(WebRtcSwigPINVOKE.new_RTCPeerConnectionFactoryRef__SWIG_0(), true) {
  }

  /// <summary>
  /// Takes a SWIGTYPE_p_std__nullptr_t argument. A C++ error from the native constructor is
  /// rethrown here once the wrapper is built.
  /// </summary>
  public RTCPeerConnectionFactoryRef(SWIGTYPE_p_std__nullptr_t arg0) : this(WebRtcSwigPINVOKE.new_RTCPeerConnectionFactoryRef__SWIG_1(SWIGTYPE_p_std__nullptr_t.getCPtr(arg0)), true) {
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes its own native reference to an existing factory. The factory wrapper p is not taken
  /// over, so disposing p afterwards does not delete this new reference.
  /// </summary>
  public RTCPeerConnectionFactoryRef(RTCPeerConnectionFactory p) : this(WebRtcSwigPINVOKE.new_RTCPeerConnectionFactoryRef__SWIG_2(RTCPeerConnectionFactory.getCPtr(p)), true) {
  }

  /// <summary>
  /// Copy construction: both wrappers then own separate native references, and each must be
  /// disposed on its own.
  /// </summary>
  public RTCPeerConnectionFactoryRef(RTCPeerConnectionFactoryRef r) : this(WebRtcSwigPINVOKE.new_RTCPeerConnectionFactoryRef__SWIG_3(RTCPeerConnectionFactoryRef.getCPtr(r)), true) {
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Non-owning: disposing the result never deletes the factory. The result is null when the
  /// reference holds a zero pointer.
  /// </summary>
  public RTCPeerConnectionFactory get() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_get(swigCPtr);
    RTCPeerConnectionFactory ret = (cPtr == IntPtr.Zero) ? null : new RTCPeerConnectionFactory(cPtr, false);
    return ret;
  }

  /// <summary>
  /// Unlike get, this has no zero check, so it always returns a wrapper, possibly around a zero
  /// pointer.
  /// </summary>
  public RTCPeerConnectionFactory __ref__() {
    RTCPeerConnectionFactory ret = new RTCPeerConnectionFactory(WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef___ref__(swigCPtr), false);
    return ret;
  }

  public RTCPeerConnectionFactory __deref__() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef___deref__(swigCPtr);
    RTCPeerConnectionFactory ret = (cPtr == IntPtr.Zero) ? null : new RTCPeerConnectionFactory(cPtr, false);
    return ret;
  }

  /// <summary>
  /// The returned factory wrapper is non-owning (cMemoryOwn false). Disposing it will not delete
  /// the native object.
  /// </summary>
  public RTCPeerConnectionFactory release() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_release(swigCPtr);
    RTCPeerConnectionFactory ret = (cPtr == IntPtr.Zero) ? null : new RTCPeerConnectionFactory(cPtr, false);
    return ret;
  }

  public void swap(SWIGTYPE_p_p_RTCPeerConnectionFactory pp) {
    WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_swap__SWIG_0(swigCPtr, SWIGTYPE_p_p_RTCPeerConnectionFactory.getCPtr(pp));
  }

  public void swap(RTCPeerConnectionFactoryRef r) {
    // A null r reaches native code as a zero pointer, and any C++ error is rethrown.
    WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_swap__SWIG_1(swigCPtr, RTCPeerConnectionFactoryRef.getCPtr(r));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetProxy(string proxy_name, string proxy_user, string proxy_pass) {
    // Instance form of the static RTCPeerConnectionFactory.SetProxy. It goes through the
    // reference's own native entry point and passes the reference's pointer.
    WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_SetProxy(swigCPtr, proxy_name, proxy_user, proxy_pass);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public RTCPeerConnectionFactoryRef Create() {
    // Called on an instance, yet it returns a new owning reference, just as the static factory
    // Create does.
    RTCPeerConnectionFactoryRef ret = new RTCPeerConnectionFactoryRef(WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_Create(swigCPtr), true);
    return ret;
  }

  public string GetDebugDeviceInfo() {
    string ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_GetDebugDeviceInfo(swigCPtr);
    return ret;
  }

  public bool IsInitialized() {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_IsInitialized(swigCPtr);
    return ret;
  }

  public bool Initialize(PeerFactoryConfig config) {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_Initialize__SWIG_0(swigCPtr, PeerFactoryConfig.getCPtr(config));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool Initialize() {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_Initialize__SWIG_1(swigCPtr);
    return ret;
  }

  public void SetGlobalSpeakerMute(bool value) {
    WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_SetGlobalSpeakerMute(swigCPtr, value);
  }

  public bool GetGlobalSpeakerMute() {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_GetGlobalSpeakerMute(swigCPtr);
    return ret;
  }

  public bool HasGlobalSpeakerMute() {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_HasGlobalSpeakerMute(swigCPtr);
    return ret;
  }

  public void AddVideoCaptureFactory(SWIGTYPE_p_std__shared_ptrT_IVideoFactory_t factory) {
    WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_AddVideoCaptureFactory(swigCPtr, SWIGTYPE_p_std__shared_ptrT_IVideoFactory_t.getCPtr(factory));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public PollingPeerRef CreatePollingPeer(PeerConnectionInterface.RTCConfiguration configuration, MediaConfig mediaConfig, bool supportRenegotiation) {
    PollingPeerRef ret = new PollingPeerRef(WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_CreatePollingPeer(swigCPtr, PeerConnectionInterface.RTCConfiguration.getCPtr(configuration), MediaConfig.getCPtr(mediaConfig), supportRenegotiation), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public PollingMediaStreamRef CreatePollingMediaStream(MediaConfig mediaConfig) {
    PollingMediaStreamRef ret = new PollingMediaStreamRef(WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_CreatePollingMediaStream__SWIG_0(swigCPtr, MediaConfig.getCPtr(mediaConfig)), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public PollingMediaStreamRef CreatePollingMediaStream(MediaConfig mediaConfig, AudioOptions options) {
    PollingMediaStreamRef ret = new PollingMediaStreamRef(WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_CreatePollingMediaStream__SWIG_1(swigCPtr, MediaConfig.getCPtr(mediaConfig), AudioOptions.getCPtr(options)), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void EnableDebugVideo(bool state) {
    WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_EnableDebugVideo(swigCPtr, state);
  }

  public StringVector GetVideoDevices() {
    StringVector ret = new StringVector(WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_GetVideoDevices(swigCPtr), true);
    return ret;
  }

  public VideoInput GetVideoInput() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_GetVideoInput(swigCPtr);
    VideoInput ret = (cPtr == IntPtr.Zero) ? null : new VideoInput(cPtr, true);
    return ret;
  }

  public AudioInput GetAudioInput() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_GetAudioInput(swigCPtr);
    AudioInput ret = (cPtr == IntPtr.Zero) ? null : new AudioInput(cPtr, true);
    return ret;
  }

  public SWIGTYPE_p_rtc__scoped_refptrT_ThreadWrap_t GetThreads() {
    SWIGTYPE_p_rtc__scoped_refptrT_ThreadWrap_t ret = new SWIGTYPE_p_rtc__scoped_refptrT_ThreadWrap_t(WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_GetThreads(swigCPtr), true);
    return ret;
  }

  public SWIGTYPE_p_rtc__Thread GetSignalingThread() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_GetSignalingThread(swigCPtr);
    SWIGTYPE_p_rtc__Thread ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_rtc__Thread(cPtr, false);
    return ret;
  }

  public AudioManager GetAudioManager() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_GetAudioManager(swigCPtr);
    AudioManager ret = (cPtr == IntPtr.Zero) ? null : new AudioManager(cPtr, true);
    return ret;
  }

  public SWIGTYPE_p_AdmWrapper GetAudioDeviceModule() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_GetAudioDeviceModule(swigCPtr);
    SWIGTYPE_p_AdmWrapper ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_AdmWrapper(cPtr, false);
    return ret;
  }

  public MediaDeviceVector GetAudioInputDevices() {
    MediaDeviceVector ret = new MediaDeviceVector(WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_GetAudioInputDevices(swigCPtr), true);
    return ret;
  }

  public MediaDeviceVector GetAudioOutputDevices() {
    MediaDeviceVector ret = new MediaDeviceVector(WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_GetAudioOutputDevices(swigCPtr), true);
    return ret;
  }

  public bool SelectAudioInputDevice(string id, bool force) {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_SelectAudioInputDevice(swigCPtr, id, force);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool SelectAudioOutputDevice(string id, bool force) {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_SelectAudioOutputDevice(swigCPtr, id, force);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t CreateMediaStream(string id) {
    SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t ret = new SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t(WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_CreateMediaStream(swigCPtr, id), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string GetDefaultStreamLabel() {
    // Instance form of static members of RTCPeerConnectionFactory. Each call passes the reference
    // pointer, so an instance is needed here.
    string ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_GetDefaultStreamLabel(swigCPtr);
    return ret;
  }

  public bool InitAndroidContext(IntPtr context) {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_InitAndroidContext(swigCPtr, context);
    return ret;
  }

  public bool EXPERIMENT_MAINTAIN_RESOLUTION {
    set {
      WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_EXPERIMENT_MAINTAIN_RESOLUTION_set(swigCPtr, value);
    } 
    get {
      bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_EXPERIMENT_MAINTAIN_RESOLUTION_get(swigCPtr);
      return ret;
    } 
  }

  public void AddRef() {
    // Acts on the native count directly. No managed state changes, so each AddRef needs a matching
    // Release for the native count to balance.
    WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_AddRef(swigCPtr);
  }

  public RefCountReleaseStatus Release() {
    // The native integer result is cast straight to RefCountReleaseStatus. The managed wrapper
    // stays usable afterwards, and Dispose still deletes the native reference if this wrapper owns
    // it.
    RefCountReleaseStatus ret = (RefCountReleaseStatus)WebRtcSwigPINVOKE.RTCPeerConnectionFactoryRef_Release(swigCPtr);
    return ret;
  }

}

}
