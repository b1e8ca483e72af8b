namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wrapper over a native vector of media devices.
/// </summary>
public class MediaDeviceVector : IDisposable, global::System.Collections.Generic.IEnumerable<MediaDevice> {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal MediaDeviceVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(MediaDeviceVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MediaDeviceVector() {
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
          WebRtcSwigPINVOKE.delete_MediaDeviceVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public int Count {
    get {
      return (int)WebRtcSwigPINVOKE.MediaDeviceVector_size(swigCPtr);
    }
  }

  /// <summary>
  /// Reads the entries by index, so entries added while enumerating are included.
  /// </summary>
  public global::System.Collections.Generic.IEnumerator<MediaDevice> GetEnumerator() {
    for (int i = 0; i < Count; i++)
      yield return getitem(i);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }

  private MediaDevice getitem(int index) {
    // Each item is a new wrapper that owns its own native reference to the entry.
    MediaDevice ret = new MediaDevice(WebRtcSwigPINVOKE.MediaDeviceVector_getitem(swigCPtr, index), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
