/*
 * Describes one ICE server for native code: a list of URLs plus a username and password, each read
 * and written through its own native accessor. The urls getter wraps the native list without
 * taking ownership, while the string accessors check for a pending native exception. swigRelease
 * hands ownership to other wrapper code, and Dispose deletes the native object only while this
 * wrapper owns it.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

public class IceServer : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IceServer(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IceServer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(IceServer obj) {
    if (obj != null) {
      // Throws when the wrapper doesn't own the native object, because there is then no ownership
      // to hand over.
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      // Ownership is cleared before Dispose, so the native server survives and the returned handle
      // stays usable by the new owner.
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~IceServer() {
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
          WebRtcSwigPINVOKE.delete_IceServer(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public StringVector urls {
    set {
      // The setter passes value's native pointer; a null value sends a zero pointer.
      WebRtcSwigPINVOKE.IceServer_urls_set(swigCPtr, StringVector.getCPtr(value));
    } 
    get {
      IntPtr cPtr = WebRtcSwigPINVOKE.IceServer_urls_get(swigCPtr);
      // The getter wraps the native list without ownership, so disposing the result never deletes
      // it; a zero pointer yields null.
      return (cPtr == IntPtr.Zero) ? null : new StringVector(cPtr, false);
    } 
  }

  public string username {
    set {
      WebRtcSwigPINVOKE.IceServer_username_set(swigCPtr, value);
      // The string setters and getters check for a pending native exception, which the urls
      // accessors do not.
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = WebRtcSwigPINVOKE.IceServer_username_get(swigCPtr);
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public string password {
    set {
      WebRtcSwigPINVOKE.IceServer_password_set(swigCPtr, value);
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      string ret = WebRtcSwigPINVOKE.IceServer_password_get(swigCPtr);
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Creates a native ICE server that this wrapper owns and deletes in Dispose.
  /// </summary>
  public IceServer() : this(WebRtcSwigPINVOKE.new_IceServer(), true) {
  }

}

}
