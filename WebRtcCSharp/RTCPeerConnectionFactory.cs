/*
 * Managed handle to a native peer-connection factory: each method forwards to the matching native
 * entry point in WebRtcSwigPINVOKE, passing this object's pointer, and wraps whatever pointer
 * comes back. Native calls that can report a C++ error leave it in SWIGPendingException, and the
 * wrapper rethrows it right after the call. Each returned wrapper records whether it owns its
 * native object. Owned objects are deleted when that wrapper is disposed; borrowed ones are not.
 * Static members need no instance. Create hands back a counted reference,
 * RTCPeerConnectionFactoryRef, rather than a bare factory.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class RTCPeerConnectionFactory : RefCountInterface {
  /// <summary>
  /// Raw pointer to the native factory. HandleRef keeps this wrapper reachable while a native call
  /// that uses the pointer is in progress. Dispose resets it to zero.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class is given the upcast pointer, which may differ from cPtr under C++ multiple
  /// inheritance. This class keeps the pointer to the factory type itself. The base class holds
  /// cMemoryOwn in its swigCMemOwn field.
  /// </summary>
  internal RTCPeerConnectionFactory(IntPtr cPtr, bool cMemoryOwn) : base(WebRtcSwigPINVOKE.RTCPeerConnectionFactory_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass a factory argument to native code. A null argument becomes a zero
  /// pointer, not an exception.
  /// </summary>
  internal static HandleRef getCPtr(RTCPeerConnectionFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The lock and the zero check make repeated or concurrent Dispose calls harmless: only the first
  /// call that still sees a live pointer can reach the native delete.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the delete, so a later call cannot delete the native object
          // a second time.
          swigCMemOwn = false;
          WebRtcSwigPINVOKE.delete_RTCPeerConnectionFactory(swigCPtr);
        }
        // Runs whether or not this wrapper owned the object, so a borrowed wrapper (cMemoryOwn
        // false) only drops its pointer.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs on every call, even when the pointer was already zero, so the base class cleans up
      // its own upcast handle as well.
      base.Dispose(disposing);
    }
  }

  public static void SetProxy(string proxy_name, string proxy_user, string proxy_pass) {
    WebRtcSwigPINVOKE.RTCPeerConnectionFactory_SetProxy(proxy_name, proxy_user, proxy_pass);
    // The native side only records a C++ exception during the call. This check rethrows it here as
    // a managed exception, after the call has returned.
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns an owning RTCPeerConnectionFactoryRef. No zero check is made, so a failed native
  /// create still gives a non-null wrapper around a zero pointer.
  /// </summary>
  public static RTCPeerConnectionFactoryRef Create() {
    RTCPeerConnectionFactoryRef ret = new RTCPeerConnectionFactoryRef(WebRtcSwigPINVOKE.RTCPeerConnectionFactory_Create(), true);
    return ret;
  }

  public static string GetDebugDeviceInfo() {
    string ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_GetDebugDeviceInfo();
    return ret;
  }

  public bool IsInitialized() {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_IsInitialized(swigCPtr);
    return ret;
  }

  public bool Initialize(PeerFactoryConfig config) {
    // A null config is passed to native code as a zero pointer. Whatever that does natively is
    // reported only through the returned bool or a pending exception.
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_Initialize__SWIG_0(swigCPtr, PeerFactoryConfig.getCPtr(config));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool Initialize() {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_Initialize__SWIG_1(swigCPtr);
    return ret;
  }

  public void SetGlobalSpeakerMute(bool value) {
    WebRtcSwigPINVOKE.RTCPeerConnectionFactory_SetGlobalSpeakerMute(swigCPtr, value);
  }

  public bool GetGlobalSpeakerMute() {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_GetGlobalSpeakerMute(swigCPtr);
    return ret;
  }

  public bool HasGlobalSpeakerMute() {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_HasGlobalSpeakerMute(swigCPtr);
    return ret;
  }

  public void AddVideoCaptureFactory(SWIGTYPE_p_std__shared_ptrT_IVideoFactory_t factory) {
    WebRtcSwigPINVOKE.RTCPeerConnectionFactory_AddVideoCaptureFactory(swigCPtr, SWIGTYPE_p_std__shared_ptrT_IVideoFactory_t.getCPtr(factory));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned PollingPeerRef owns its native reference, so it should be disposed when no longer
  /// needed. It is built before the exception check, so when the native call fails, the exception
  /// wins and the wrapper is dropped.
  /// </summary>
  public PollingPeerRef CreatePollingPeer(PeerConnectionInterface.RTCConfiguration configuration, MediaConfig mediaConfig, bool supportRenegotiation) {
    PollingPeerRef ret = new PollingPeerRef(WebRtcSwigPINVOKE.RTCPeerConnectionFactory_CreatePollingPeer(swigCPtr, PeerConnectionInterface.RTCConfiguration.getCPtr(configuration), MediaConfig.getCPtr(mediaConfig), supportRenegotiation), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public PollingMediaStreamRef CreatePollingMediaStream(MediaConfig mediaConfig) {
    PollingMediaStreamRef ret = new PollingMediaStreamRef(WebRtcSwigPINVOKE.RTCPeerConnectionFactory_CreatePollingMediaStream__SWIG_0(swigCPtr, MediaConfig.getCPtr(mediaConfig)), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public PollingMediaStreamRef CreatePollingMediaStream(MediaConfig mediaConfig, AudioOptions options) {
    PollingMediaStreamRef ret = new PollingMediaStreamRef(WebRtcSwigPINVOKE.RTCPeerConnectionFactory_CreatePollingMediaStream__SWIG_1(swigCPtr, MediaConfig.getCPtr(mediaConfig), AudioOptions.getCPtr(options)), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void EnableDebugVideo(bool state) {
    WebRtcSwigPINVOKE.RTCPeerConnectionFactory_EnableDebugVideo(swigCPtr, state);
  }

  public StringVector GetVideoDevices() {
    // Always non-null and owned by the caller. No zero check is made.
    StringVector ret = new StringVector(WebRtcSwigPINVOKE.RTCPeerConnectionFactory_GetVideoDevices(swigCPtr), true);
    return ret;
  }

  public VideoInput GetVideoInput() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_GetVideoInput(swigCPtr);
    // A zero pointer becomes null. Otherwise the caller gets an owning wrapper, and disposing it
    // deletes the native object.
    VideoInput ret = (cPtr == IntPtr.Zero) ? null : new VideoInput(cPtr, true);
    return ret;
  }

  public AudioInput GetAudioInput() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_GetAudioInput(swigCPtr);
    AudioInput ret = (cPtr == IntPtr.Zero) ? null : new AudioInput(cPtr, true);
    return ret;
  }

  public SWIGTYPE_p_rtc__scoped_refptrT_ThreadWrap_t GetThreads() {
    SWIGTYPE_p_rtc__scoped_refptrT_ThreadWrap_t ret = new SWIGTYPE_p_rtc__scoped_refptrT_ThreadWrap_t(WebRtcSwigPINVOKE.RTCPeerConnectionFactory_GetThreads(swigCPtr), true);
    return ret;
  }

  public SWIGTYPE_p_rtc__Thread GetSignalingThread() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_GetSignalingThread(swigCPtr);
    // Borrowed (cMemoryOwn false): disposing this wrapper never touches the native thread, which
    // stays tied to the factory.
    SWIGTYPE_p_rtc__Thread ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_rtc__Thread(cPtr, false);
    return ret;
  }

  public AudioManager GetAudioManager() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_GetAudioManager(swigCPtr);
    AudioManager ret = (cPtr == IntPtr.Zero) ? null : new AudioManager(cPtr, true);
    return ret;
  }

  public SWIGTYPE_p_AdmWrapper GetAudioDeviceModule() {
    IntPtr cPtr = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_GetAudioDeviceModule(swigCPtr);
    // Also borrowed, unlike AudioManager above, which is returned as owned.
    SWIGTYPE_p_AdmWrapper ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_AdmWrapper(cPtr, false);
    return ret;
  }

  public MediaDeviceVector GetAudioInputDevices() {
    MediaDeviceVector ret = new MediaDeviceVector(WebRtcSwigPINVOKE.RTCPeerConnectionFactory_GetAudioInputDevices(swigCPtr), true);
    return ret;
  }

  public MediaDeviceVector GetAudioOutputDevices() {
    MediaDeviceVector ret = new MediaDeviceVector(WebRtcSwigPINVOKE.RTCPeerConnectionFactory_GetAudioOutputDevices(swigCPtr), true);
    return ret;
  }

  public bool SelectAudioInputDevice(string id, bool force) {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_SelectAudioInputDevice(swigCPtr, id, force);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool SelectAudioOutputDevice(string id, bool force) {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_SelectAudioOutputDevice(swigCPtr, id, force);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t CreateMediaStream(string id) {
    SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t ret = new SWIGTYPE_p_rtc__scoped_refptrT_webrtc__MediaStreamInterface_t(WebRtcSwigPINVOKE.RTCPeerConnectionFactory_CreateMediaStream(swigCPtr, id), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static string GetDefaultStreamLabel() {
    string ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_GetDefaultStreamLabel();
    return ret;
  }

  /// <summary>
  /// Static, so it can be called before any factory exists. The IntPtr is passed to native code
  /// unchanged.
  /// </summary>
  public static bool InitAndroidContext(IntPtr context) {
    bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_InitAndroidContext(context);
    return ret;
  }

  public bool EXPERIMENT_MAINTAIN_RESOLUTION {
    set {
      // The flag is stored on the native object, so every wrapper around the same factory sees the
      // same value.
      WebRtcSwigPINVOKE.RTCPeerConnectionFactory_EXPERIMENT_MAINTAIN_RESOLUTION_set(swigCPtr, value);
    } 
    get {
      bool ret = WebRtcSwigPINVOKE.RTCPeerConnectionFactory_EXPERIMENT_MAINTAIN_RESOLUTION_get(swigCPtr);
      return ret;
    } 
  }

}

}
