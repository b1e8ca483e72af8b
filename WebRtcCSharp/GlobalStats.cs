/*
 * Wraps a native statistics object through generated P/Invoke calls: static methods switch
 * collection on or off, set a refresh interval in seconds, and check for and dequeue pending stats
 * as strings, while instances only hold a native handle that is freed on dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class GlobalStats : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal GlobalStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(GlobalStats obj) {
    // A null wrapper becomes a zero handle, so native calls receive a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~GlobalStats() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // Zeroing the handle after the first pass makes a repeated Dispose or a later finalizer do
      // nothing, and the native delete runs only when this wrapper owns the memory.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          WebRtcSwigPINVOKE.delete_GlobalStats(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static void SetActive(bool val) {
    WebRtcSwigPINVOKE.GlobalStats_SetActive(val);
  }

  public static bool IsActive() {
    bool ret = WebRtcSwigPINVOKE.GlobalStats_IsActive();
    return ret;
  }

  public static void SetRefreshTime(int sec) {
    WebRtcSwigPINVOKE.GlobalStats_SetRefreshTime(sec);
  }

  public static bool HasStats() {
    bool ret = WebRtcSwigPINVOKE.GlobalStats_HasStats();
    return ret;
  }

  public static string Dequeue() {
    string ret = WebRtcSwigPINVOKE.GlobalStats_Dequeue();
    return ret;
  }

  public GlobalStats() : this(WebRtcSwigPINVOKE.new_GlobalStats(), true) {
  }

}

}
