/*
 * Provides static logging calls that send a message, with or without an explicit severity, to the
 * native logger, plus setters for a log callback and a minimum debug level. Severities cross the
 * boundary as the enum's integer value. The message calls rethrow pending native exceptions, but
 * the callback and level methods do not check for them. Instances only own a native object and
 * delete it on disposal.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class SLog : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SLog(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SLog obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Hands the native object to another owner: ownership must be held or an ApplicationException is
  /// thrown. The flag is cleared before Dispose, so Dispose zeroes the handle without deleting, and
  /// the pointer captured beforehand is returned. Null gives a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(SLog obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~SLog() {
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
          WebRtcSwigPINVOKE.delete_SLog(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static void L(string message) {
    WebRtcSwigPINVOKE.SLog_L__SWIG_0(message);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void LW(string message) {
    WebRtcSwigPINVOKE.SLog_LW(message);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void LE(string message) {
    WebRtcSwigPINVOKE.SLog_LE(message);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void Log(string msg, LoggingSeverity sev) {
    WebRtcSwigPINVOKE.SLog_Log(msg, (int)sev);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void SetLogCallback(LogCallback stream, LoggingSeverity min_sev) {
    // min_sev is sent as the enum's integer value.
    WebRtcSwigPINVOKE.SLog_SetLogCallback(stream, (int)min_sev);
  }
  
  public static void ResetLogCallback() {
    WebRtcSwigPINVOKE.SLog_ResetLogCallback();
  }
  
  public static void SetDebugLogLevel(LoggingSeverity min_sev) {
    WebRtcSwigPINVOKE.SLog_SetDebugLogLevel((int)min_sev);
  }

  public static LoggingSeverity GetDebugLogLevel() {
    // The native int is cast without a range check, so an unknown level becomes an unnamed
    // LoggingSeverity.
    return (LoggingSeverity)WebRtcSwigPINVOKE.SLog_GetDebugLogLevel();
  }

  /// <summary>
  /// A wrapper built this way owns the new native object and deletes it on Dispose.
  /// </summary>
  public SLog() : this(WebRtcSwigPINVOKE.new_SLog(), true) {
  }
}

}
