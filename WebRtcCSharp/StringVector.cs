/*
 * Wraps a native string vector that is either owned, as returned from PeerFactory.GetVideoDevices,
 * or borrowed, as from MediaConfig.videoCodecs. Count asks the native side for its size on every
 * access. Entries are read one by one through getitem, which copies each into a managed string and
 * rethrows any pending native error.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wrapper over a native vector of strings.
/// </summary>
public class StringVector : IDisposable, global::System.Collections.Generic.IEnumerable<string> {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal StringVector(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(StringVector obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StringVector() {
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
          WebRtcSwigPINVOKE.delete_StringVector(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public int Count {
    get {
      // The native size is cast to int on every read, with no caching.
      return (int)WebRtcSwigPINVOKE.StringVector_size(swigCPtr);
    }
  }

  /// <summary>
  /// The native vector stores a copy of x.
  /// </summary>
  public void Add(string x) {
    WebRtcSwigPINVOKE.StringVector_Add(swigCPtr, x);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public string[] ToArray() {
    // Count is read once here, so entries added while copying are left out; e.g. two entries give
    // an array of length two.
    string[] array = new string[Count];
    for (int i = 0; i < array.Length; i++)
      array[i] = getitem(i);
    return array;
  }

  /// <summary>
  /// Reads the entries by index, so entries added while enumerating are included.
  /// </summary>
  public global::System.Collections.Generic.IEnumerator<string> GetEnumerator() {
    // Count is re-read before each step, which is why entries added while iterating are still
    // reached.
    for (int i = 0; i < Count; i++)
      yield return getitem(i);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }

  private string getitem(int index) {
    // Returns a copy, so later changes to the native entry do not affect it.
    string ret = WebRtcSwigPINVOKE.StringVector_getitem(swigCPtr, index);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
