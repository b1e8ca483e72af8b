namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// One video frame converted to I420 and held in native memory until this wrapper is disposed.
/// </summary>
public class LazyFrame : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal LazyFrame(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LazyFrame obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LazyFrame() {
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
          WebRtcSwigPINVOKE.delete_LazyFrame(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public int GetWidth() {
    int ret = WebRtcSwigPINVOKE.LazyFrame_GetWidth(swigCPtr);
    return ret;
  }

  public int GetHeight() {
    int ret = WebRtcSwigPINVOKE.LazyFrame_GetHeight(swigCPtr);
    return ret;
  }

  public int GetRotation() {
    int ret = WebRtcSwigPINVOKE.LazyFrame_GetRotation(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The plane pointers stay valid until this frame is disposed.
  /// </summary>
  public IntPtr GetI420Y() {
    IntPtr ret = WebRtcSwigPINVOKE.LazyFrame_GetI420Y(swigCPtr);
    return ret;
  }

  public IntPtr GetI420U() {
    IntPtr ret = WebRtcSwigPINVOKE.LazyFrame_GetI420U(swigCPtr);
    return ret;
  }

  public IntPtr GetI420V() {
    IntPtr ret = WebRtcSwigPINVOKE.LazyFrame_GetI420V(swigCPtr);
    return ret;
  }

  public uint GetI420Size() {
    uint ret = WebRtcSwigPINVOKE.LazyFrame_GetI420Size(swigCPtr);
    return ret;
  }

  public int GetI420YStride() {
    int ret = WebRtcSwigPINVOKE.LazyFrame_GetI420YStride(swigCPtr);
    return ret;
  }

  public int GetI420UStride() {
    int ret = WebRtcSwigPINVOKE.LazyFrame_GetI420UStride(swigCPtr);
    return ret;
  }

  public int GetI420VStride() {
    int ret = WebRtcSwigPINVOKE.LazyFrame_GetI420VStride(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Copies the planes into caller memory. Each target must hold its plane's rows at the given stride.
  /// </summary>
  public void ToBufferI420p(IntPtr y, int yStride, IntPtr u, int uStride, IntPtr v, int vStride) {
    WebRtcSwigPINVOKE.LazyFrame_ToBufferI420p(swigCPtr, y, yStride, u, uStride, v, vStride);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
