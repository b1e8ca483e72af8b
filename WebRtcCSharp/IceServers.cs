namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wrapper over the native vector of connectivity servers.
/// </summary>
public class IceServers : IDisposable, global::System.Collections.Generic.IEnumerable<IceServer> {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IceServers(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IceServers obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IceServers() {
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
          WebRtcSwigPINVOKE.delete_IceServers(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public int Count {
    get {
      return (int)WebRtcSwigPINVOKE.IceServers_size(swigCPtr);
    }
  }

  /// <summary>
  /// The native vector stores a copy of x.
  /// </summary>
  public void Add(IceServer x) {
    WebRtcSwigPINVOKE.IceServers_Add(swigCPtr, IceServer.getCPtr(x));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reads the entries by index, so entries added while enumerating are included.
  /// </summary>
  public global::System.Collections.Generic.IEnumerator<IceServer> GetEnumerator() {
    for (int i = 0; i < Count; i++)
      yield return getitem(i);
  }

  global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }

  private IceServer getitem(int index) {
    // Each item is a new wrapper that owns its own native reference to the entry.
    IceServer ret = new IceServer(WebRtcSwigPINVOKE.IceServers_getitem(swigCPtr, index), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
