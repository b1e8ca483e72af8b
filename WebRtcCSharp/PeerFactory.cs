namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Native factory of peers and local media streams. It also owns the device lists and the video
/// input for custom frames.
/// </summary>
public class PeerFactory : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PeerFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PeerFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PeerFactory() {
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
          WebRtcSwigPINVOKE.delete_PeerFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The returned factory owns its native object and must be disposed.
  /// </summary>
  public static PeerFactory Create() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PeerFactory_Create();
    PeerFactory ret = (cPtr == IntPtr.Zero) ? null : new PeerFactory(cPtr, true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool Initialize(PeerFactoryConfig config) {
    bool ret = WebRtcSwigPINVOKE.PeerFactory_Initialize(swigCPtr, PeerFactoryConfig.getCPtr(config));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each call returns a new owning wrapper of the factory's one video input.
  /// </summary>
  public VideoInput GetVideoInput() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PeerFactory_GetVideoInput(swigCPtr);
    VideoInput ret = (cPtr == IntPtr.Zero) ? null : new VideoInput(cPtr, true);
    return ret;
  }

  public StringVector GetVideoDevices() {
    StringVector ret = new StringVector(WebRtcSwigPINVOKE.PeerFactory_GetVideoDevices(swigCPtr), true);
    return ret;
  }

  public MediaDeviceVector GetAudioInputDevices() {
    MediaDeviceVector ret = new MediaDeviceVector(WebRtcSwigPINVOKE.PeerFactory_GetAudioInputDevices(swigCPtr), true);
    return ret;
  }

  public MediaDeviceVector GetAudioOutputDevices() {
    MediaDeviceVector ret = new MediaDeviceVector(WebRtcSwigPINVOKE.PeerFactory_GetAudioOutputDevices(swigCPtr), true);
    return ret;
  }

  public bool SelectAudioInputDevice(string id, bool force) {
    bool ret = WebRtcSwigPINVOKE.PeerFactory_SelectAudioInputDevice(swigCPtr, id, force);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool SelectAudioOutputDevice(string id, bool force) {
    bool ret = WebRtcSwigPINVOKE.PeerFactory_SelectAudioOutputDevice(swigCPtr, id, force);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native side copies config and mediaConfig, so both may be disposed afterwards. Returns null
  /// if the native peer could not be created.
  /// </summary>
  public PollingPeer CreatePollingPeer(PeerConfig config, MediaConfig mediaConfig, bool supportRenegotiation) {
    IntPtr cPtr = WebRtcSwigPINVOKE.PeerFactory_CreatePollingPeer(swigCPtr, PeerConfig.getCPtr(config), MediaConfig.getCPtr(mediaConfig), supportRenegotiation);
    PollingPeer ret = (cPtr == IntPtr.Zero) ? null : new PollingPeer(cPtr, true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns null if no stream can be made from the constraints, for example for an unknown video
  /// device name.
  /// </summary>
  public IPollingMediaStream CreatePollingMediaStream(MediaConfig mediaConfig, AudioOptions options) {
    IntPtr cPtr = WebRtcSwigPINVOKE.PeerFactory_CreatePollingMediaStream(swigCPtr, MediaConfig.getCPtr(mediaConfig), AudioOptions.getCPtr(options));
    IPollingMediaStream ret = (cPtr == IntPtr.Zero) ? null : new IPollingMediaStream(cPtr, true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
