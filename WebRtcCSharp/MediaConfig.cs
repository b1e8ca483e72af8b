/*
 * Wraps a native media-constraints object through an owning handle, and every property writes
 * straight into that object with one P/Invoke call, so no value can be read back in C#. The public
 * constructor allocates the native object and makes this wrapper its owner; Dispose, or else the
 * finalizer, deletes it exactly once. String setters, after the native call, rethrow any error the
 * native side left pending. videoCodecs is the one getter and returns a borrowed view that lives
 * only as long as this wrapper.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Native media constraints. A new instance holds the native defaults: audio and video off, numbers
/// unset (-1), strings empty, frame_buffer and return_local_video on. Only setters are bound; the
/// native side reads the values when a stream or peer is created from it.
/// </summary>
public class MediaConfig : IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable during each P/Invoke call, so the finalizer cannot free
  /// the native object mid-call; after Dispose it holds a zero pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native object; it is cleared before the delete,
  /// so a second Dispose or the finalizer never deletes twice.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Pass cMemoryOwn false for a pointer owned elsewhere; Dispose then only forgets it.
  /// </summary>
  internal MediaConfig(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero pointer, so native functions receive a null object rather than a
  /// managed exception being raised here.
  /// </summary>
  internal static HandleRef getCPtr(MediaConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~MediaConfig() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock keeps Dispose and the finalizer from both reaching the delete; the handle is zeroed
  /// even when not owned, so later setters pass a zero pointer.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          WebRtcSwigPINVOKE.delete_MediaConfig(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool audio {
    set {
      WebRtcSwigPINVOKE.MediaConfig_audio_set(swigCPtr, value);
    }
  }

  public bool video {
    set {
      WebRtcSwigPINVOKE.MediaConfig_video_set(swigCPtr, value);
    }
  }

  public int idealWidth {
    set {
      WebRtcSwigPINVOKE.MediaConfig_idealWidth_set(swigCPtr, value);
    }
  }

  public int idealHeight {
    set {
      WebRtcSwigPINVOKE.MediaConfig_idealHeight_set(swigCPtr, value);
    }
  }

  public int minWidth {
    set {
      WebRtcSwigPINVOKE.MediaConfig_minWidth_set(swigCPtr, value);
    }
  }

  public int minHeight {
    set {
      WebRtcSwigPINVOKE.MediaConfig_minHeight_set(swigCPtr, value);
    }
  }

  public int maxWidth {
    set {
      WebRtcSwigPINVOKE.MediaConfig_maxWidth_set(swigCPtr, value);
    }
  }

  public int maxHeight {
    set {
      WebRtcSwigPINVOKE.MediaConfig_maxHeight_set(swigCPtr, value);
    }
  }

  public int maxFrameRate {
    set {
      WebRtcSwigPINVOKE.MediaConfig_maxFrameRate_set(swigCPtr, value);
    }
  }

  public int minFrameRate {
    set {
      WebRtcSwigPINVOKE.MediaConfig_minFrameRate_set(swigCPtr, value);
    }
  }

  public int idealFrameRate {
    set {
      WebRtcSwigPINVOKE.MediaConfig_idealFrameRate_set(swigCPtr, value);
    }
  }

  public string videoDeviceName {
    set {
      WebRtcSwigPINVOKE.MediaConfig_videoDeviceName_set(swigCPtr, value);
      // A native error is stored as a pending exception instead of unwinding through native
      // frames, and is rethrown here; every string setter below repeats this check.
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    }
  }

  /// <summary>
  /// A non-owning view of the native codec list: entries added through it change this config. Do
  /// not use it after this MediaConfig is disposed.
  /// </summary>
  public StringVector videoCodecs {
    get {
      IntPtr cPtr = WebRtcSwigPINVOKE.MediaConfig_videoCodecs_get(swigCPtr);
      // A zero pointer gives null; false means disposing the returned vector leaves the native
      // list in place.
      return (cPtr == IntPtr.Zero) ? null : new StringVector(cPtr, false);
    }
  }

  public int videoBitrateKbits {
    set {
      WebRtcSwigPINVOKE.MediaConfig_videoBitrateKbits_set(swigCPtr, value);
    }
  }

  public string videoContentHint {
    set {
      WebRtcSwigPINVOKE.MediaConfig_videoContentHint_set(swigCPtr, value);
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    }
  }

  public bool audio_access {
    set {
      WebRtcSwigPINVOKE.MediaConfig_audio_access_set(swigCPtr, value);
    }
  }

  public string audioDeviceName {
    set {
      WebRtcSwigPINVOKE.MediaConfig_audioDeviceName_set(swigCPtr, value);
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    }
  }

  public bool parallel_processing {
    set {
      WebRtcSwigPINVOKE.MediaConfig_parallel_processing_set(swigCPtr, value);
    }
  }

  public bool frame_buffer {
    set {
      WebRtcSwigPINVOKE.MediaConfig_frame_buffer_set(swigCPtr, value);
    }
  }

  public int videoBitrateAs {
    set {
      WebRtcSwigPINVOKE.MediaConfig_videoBitrateAs_set(swigCPtr, value);
    }
  }

  public string profileLevel {
    set {
      WebRtcSwigPINVOKE.MediaConfig_profileLevel_set(swigCPtr, value);
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    }
  }

  public bool force_ideal_height {
    set {
      WebRtcSwigPINVOKE.MediaConfig_force_ideal_height_set(swigCPtr, value);
    }
  }

  public bool force_ideal_width {
    set {
      WebRtcSwigPINVOKE.MediaConfig_force_ideal_width_set(swigCPtr, value);
    }
  }

  public bool return_local_video {
    set {
      WebRtcSwigPINVOKE.MediaConfig_return_local_video_set(swigCPtr, value);
    }
  }

  public string audioOutputDevice {
    set {
      WebRtcSwigPINVOKE.MediaConfig_audioOutputDevice_set(swigCPtr, value);
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    }
  }

  /// <summary>
  /// The native object is created first and then adopted with ownership true, so this config must
  /// be disposed to free it.
  /// </summary>
  public MediaConfig() : this(WebRtcSwigPINVOKE.new_MediaConfig(), true) {
  }

}

}
