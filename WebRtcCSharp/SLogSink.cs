/*
 * Wraps a native log sink built around a managed LogCallback and passes messages into it through
 * three OnLogMessage overloads: message only, with severity, and with severity and tag. Ownership,
 * swigRelease and disposal follow the same rules as SLog. Only the object from the public
 * constructor is owned.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class SLogSink : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SLogSink(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SLogSink obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(SLogSink obj) {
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

  ~SLogSink() {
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
          WebRtcSwigPINVOKE.delete_SLogSink(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The callback is passed straight to the native constructor, and the resulting object is owned,
  /// so Dispose deletes it.
  /// </summary>
  public SLogSink(LogCallback callback) : this(WebRtcSwigPINVOKE.new_SLogSink(callback), true) {
  }

  public virtual void OnLogMessage(string message) {
    WebRtcSwigPINVOKE.SLogSink_OnLogMessage__SWIG_0(swigCPtr, message);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void OnLogMessage(string message, LoggingSeverity severity) {
    // Severity is passed as the enum's integer value, so the enum numbering must match the native
    // one.
    WebRtcSwigPINVOKE.SLogSink_OnLogMessage__SWIG_1(swigCPtr, message, (int)severity);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void OnLogMessage(string message, LoggingSeverity severity, string tag) {
    WebRtcSwigPINVOKE.SLogSink_OnLogMessage__SWIG_2(swigCPtr, message, (int)severity, tag);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
