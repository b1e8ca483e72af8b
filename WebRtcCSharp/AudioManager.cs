/*
 * Drives a native audio device manager. A caller constructs it, calls Initialize with a thread and
 * an audio layer, then inits, starts and stops recording and playout. The caller can also set
 * permission flags and turn built-in echo cancellation, gain control and noise suppression on or
 * off. Each method passes the stored native pointer, returns the native result unchanged and
 * throws only when a native exception is pending. Cleanup and Dispose are separate: Cleanup is a
 * native call, while Dispose deletes the native object when it is owned.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

public class AudioManager : IDisposable {
  /// <summary>
  /// Zeroed by Dispose; after that, every method passes a null pointer to native code.
  /// </summary>
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal AudioManager(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(AudioManager obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~AudioManager() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock keeps concurrent Dispose calls from both seeing the owner flag set.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          WebRtcSwigPINVOKE.delete_AudioManager(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates a native manager that this wrapper owns, so Dispose deletes it.
  /// </summary>
  public AudioManager() : this(WebRtcSwigPINVOKE.new_AudioManager(), true) {
  }

  /// <summary>
  /// The thread holder is passed by its native pointer, and the layer enum is cast to int, so the
  /// enum's numeric values must match what native code expects.
  /// </summary>
  public void Initialize(SWIGTYPE_p_webrtc__scoped_refptrT_ThreadWrap_t thread, PeerFactoryConfig.AudioLayer layerType) {
    WebRtcSwigPINVOKE.AudioManager_Initialize(swigCPtr, SWIGTYPE_p_webrtc__scoped_refptrT_ThreadWrap_t.getCPtr(thread), (int)layerType);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Cleanup() {
    // Cleanup leaves this wrapper's handle and ownership untouched; only Dispose deletes the
    // native object.
    WebRtcSwigPINVOKE.AudioManager_Cleanup(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public SWIGTYPE_p_webrtc__scoped_refptrT_webrtc__AudioDeviceModule_t GetAdm() {
    // The returned holder is created with ownership true, so disposing it deletes that holder.
    SWIGTYPE_p_webrtc__scoped_refptrT_webrtc__AudioDeviceModule_t ret = new SWIGTYPE_p_webrtc__scoped_refptrT_webrtc__AudioDeviceModule_t(WebRtcSwigPINVOKE.AudioManager_GetAdm(swigCPtr), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void AfterInitWorkaround() {
    // Takes and returns nothing; a native failure surfaces only as a pending exception thrown
    // here.
    WebRtcSwigPINVOKE.AudioManager_AfterInitWorkaround(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public int GetNumberOfRecordingDevices() {
    // The counts come straight from native code as int, with no range check on this side.
    int ret = WebRtcSwigPINVOKE.AudioManager_GetNumberOfRecordingDevices(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int GetNumberOfPlaybackDevices() {
    int ret = WebRtcSwigPINVOKE.AudioManager_GetNumberOfPlaybackDevices(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int InitRecording() {
    // InitRecording, InitPlayout, StartRecording, StartPlayout, StopRecording and StopPlayout
    // return the native int status unchanged; no status value makes this wrapper throw, so callers
    // must inspect the result themselves.
    int ret = WebRtcSwigPINVOKE.AudioManager_InitRecording(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int InitPlayout() {
    int ret = WebRtcSwigPINVOKE.AudioManager_InitPlayout(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int StartRecording() {
    int ret = WebRtcSwigPINVOKE.AudioManager_StartRecording(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int StartPlayout() {
    int ret = WebRtcSwigPINVOKE.AudioManager_StartPlayout(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int StopRecording() {
    int ret = WebRtcSwigPINVOKE.AudioManager_StopRecording(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int StopPlayout() {
    int ret = WebRtcSwigPINVOKE.AudioManager_StopPlayout(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool IsRecording() {
    // Reports the native recording state; the wrapper keeps no state of its own to compare
    // against.
    bool ret = WebRtcSwigPINVOKE.AudioManager_IsRecording(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool IsPlaying() {
    bool ret = WebRtcSwigPINVOKE.AudioManager_IsPlaying(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetAllowRecording(bool allowRecording) {
    // The flag is stored on the native side, and GetAllowRecording reads it back from there.
    WebRtcSwigPINVOKE.AudioManager_SetAllowRecording(swigCPtr, allowRecording);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool GetAllowRecording() {
    bool ret = WebRtcSwigPINVOKE.AudioManager_GetAllowRecording(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetAllowPlayback(bool allowRecording) {
    // Despite the parameter name allowRecording, this sets the playback permission, which
    // GetAllowPlayback reads back.
    WebRtcSwigPINVOKE.AudioManager_SetAllowPlayback(swigCPtr, allowRecording);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool GetAllowPlayback() {
    bool ret = WebRtcSwigPINVOKE.AudioManager_GetAllowPlayback(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int EnableBuiltInAEC(bool val) {
    // The EnableBuiltIn methods return the native int status unchanged. Each has a matching
    // BuiltIn...IsAvailable query below, but this wrapper doesn't call that query first.
    int ret = WebRtcSwigPINVOKE.AudioManager_EnableBuiltInAEC(swigCPtr, val);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int EnableBuiltInAGC(bool val) {
    int ret = WebRtcSwigPINVOKE.AudioManager_EnableBuiltInAGC(swigCPtr, val);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int EnableBuiltInNS(bool val) {
    int ret = WebRtcSwigPINVOKE.AudioManager_EnableBuiltInNS(swigCPtr, val);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool BuiltInAECIsAvailable() {
    bool ret = WebRtcSwigPINVOKE.AudioManager_BuiltInAECIsAvailable(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool BuiltInAGCIsAvailable() {
    bool ret = WebRtcSwigPINVOKE.AudioManager_BuiltInAGCIsAvailable(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool BuiltInNSIsAvailable() {
    bool ret = WebRtcSwigPINVOKE.AudioManager_BuiltInNSIsAvailable(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetAllowAEC(bool allow) {
    // A separate native call from EnableBuiltInAEC; nothing on this side links the allow flag to
    // the enable call.
    WebRtcSwigPINVOKE.AudioManager_SetAllowAEC(swigCPtr, allow);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool GetAllowAEC() {
    bool ret = WebRtcSwigPINVOKE.AudioManager_GetAllowAEC(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetAllowNS(bool allow) {
    // Stores the noise suppression permission natively; GetAllowNS returns the stored value.
    WebRtcSwigPINVOKE.AudioManager_SetAllowNS(swigCPtr, allow);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool GetAllowNS() {
    bool ret = WebRtcSwigPINVOKE.AudioManager_GetAllowNS(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetAllowAGC(bool allow) {
    // Stores the gain control permission natively; GetAllowAGC returns the stored value.
    WebRtcSwigPINVOKE.AudioManager_SetAllowAGC(swigCPtr, allow);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool GetAllowAGC() {
    bool ret = WebRtcSwigPINVOKE.AudioManager_GetAllowAGC(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
