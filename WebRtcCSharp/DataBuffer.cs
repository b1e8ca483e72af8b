/*
 * Wraps a native data-buffer object behind a managed handle and forwards construction, size and
 * the data and binary fields to native calls through WebRtcSwigPINVOKE. Each instance keeps the
 * native pointer together with an ownership flag. Only an owned pointer is deleted, on Dispose or
 * finalization, and the handle is then zeroed. The constructors and the data accessors check for a
 * pending native exception and rethrow it in managed code.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {
  public class DataBuffer : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal DataBuffer(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(DataBuffer obj) {
      // A null wrapper maps to a zero handle, so native code receives a null pointer instead of a
      // managed NullReferenceException.
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~DataBuffer() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) {
      lock(this) {
        // The zero-handle check makes a repeated Dispose a no-op, and clearing the flag before
        // deleting lets the native delete run at most once.
        if (swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            WebRtcSwigPINVOKE.delete_DataBuffer(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    public DataBuffer(SWIGTYPE_p_rtc__CopyOnWriteBuffer data, bool binary) : this(WebRtcSwigPINVOKE.new_DataBuffer__SWIG_0(SWIGTYPE_p_rtc__CopyOnWriteBuffer.getCPtr(data), binary), true) {
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    }

    public DataBuffer(string text) : this(WebRtcSwigPINVOKE.new_DataBuffer__SWIG_1(text), true) {
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    }

    public uint size() {
      return WebRtcSwigPINVOKE.DataBuffer_size(swigCPtr);
    }

    public SWIGTYPE_p_rtc__CopyOnWriteBuffer data {
      set {
        WebRtcSwigPINVOKE.DataBuffer_data_set(swigCPtr, SWIGTYPE_p_rtc__CopyOnWriteBuffer.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        // Each read builds a new wrapper with ownership set to true, so callers get a distinct
        // object every time.
        SWIGTYPE_p_rtc__CopyOnWriteBuffer ret = new SWIGTYPE_p_rtc__CopyOnWriteBuffer(WebRtcSwigPINVOKE.DataBuffer_data_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public bool binary {
      set {
        WebRtcSwigPINVOKE.DataBuffer_binary_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.DataBuffer_binary_get(swigCPtr);
      } 
    }

  }
}
