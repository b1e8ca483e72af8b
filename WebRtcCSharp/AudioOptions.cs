/*
 * Holds three audio processing options in native memory: echo cancellation, noise suppression and
 * auto gain control. Each option has a value property and a companion property with the same name
 * plus _set, and each property reads or writes its own native field directly. These accessors skip
 * the pending-exception check that the other wrappers make. swigRelease lets other wrapper code
 * take over ownership of the native object, leaving this wrapper with a zero handle.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// <para>Standards:</para> https://www.w3.org/TR/mediacapture-streams/#dfn-constraints
/// </summary>
public class AudioOptions : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected so that derived classes can see whether this wrapper owns the native object.
  /// </summary>
  protected bool swigCMemOwn;

  internal AudioOptions(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(AudioOptions obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(AudioOptions obj) {
    // A null argument yields a zero handle instead of throwing.
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      // Ownership is cleared before Dispose, so Dispose only zeroes the handle and does not delete
      // the object being handed to the caller.
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~AudioOptions() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          WebRtcSwigPINVOKE.delete_AudioOptions(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool echo_cancellation_set {
    set {
      // Written by its own native call; setting echo_cancellation does not change this companion
      // flag, so a caller must set both.
      WebRtcSwigPINVOKE.AudioOptions_echo_cancellation_set_set(swigCPtr, value);
    } 
    get {
      bool ret = WebRtcSwigPINVOKE.AudioOptions_echo_cancellation_set_get(swigCPtr);
      return ret;
    } 
  }

  public bool echo_cancellation {
    set {
      WebRtcSwigPINVOKE.AudioOptions_echo_cancellation_set(swigCPtr, value);
    } 
    get {
      bool ret = WebRtcSwigPINVOKE.AudioOptions_echo_cancellation_get(swigCPtr);
      return ret;
    } 
  }

  public bool noise_suppression_set {
    set {
      // The noise suppression companion flag is stored separately from noise_suppression and must
      // be set on its own.
      WebRtcSwigPINVOKE.AudioOptions_noise_suppression_set_set(swigCPtr, value);
    } 
    get {
      bool ret = WebRtcSwigPINVOKE.AudioOptions_noise_suppression_set_get(swigCPtr);
      return ret;
    } 
  }

  public bool noise_suppression {
    set {
      WebRtcSwigPINVOKE.AudioOptions_noise_suppression_set(swigCPtr, value);
    } 
    get {
      bool ret = WebRtcSwigPINVOKE.AudioOptions_noise_suppression_get(swigCPtr);
      return ret;
    } 
  }

  public bool auto_gain_control_set {
    set {
      // The gain control companion flag is stored separately from auto_gain_control; writing one
      // leaves the other unchanged.
      WebRtcSwigPINVOKE.AudioOptions_auto_gain_control_set_set(swigCPtr, value);
    } 
    get {
      bool ret = WebRtcSwigPINVOKE.AudioOptions_auto_gain_control_set_get(swigCPtr);
      return ret;
    } 
  }

  public bool auto_gain_control {
    set {
      WebRtcSwigPINVOKE.AudioOptions_auto_gain_control_set(swigCPtr, value);
    } 
    get {
      bool ret = WebRtcSwigPINVOKE.AudioOptions_auto_gain_control_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Creates a native options object that this wrapper owns and deletes in Dispose.
  /// </summary>
  public AudioOptions() : this(WebRtcSwigPINVOKE.new_AudioOptions(), true) {
  }

}

}
