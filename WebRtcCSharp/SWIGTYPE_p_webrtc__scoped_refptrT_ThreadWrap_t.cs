/*
 * Wraps a native pointer as an opaque handle that bindings pass between native calls without
 * inspecting it.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_webrtc__scoped_refptrT_ThreadWrap_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_webrtc__scoped_refptrT_ThreadWrap_t(IntPtr cPtr, bool futureUse) {
    // Passing this as the wrapper keeps the object reachable while the handle is in use by a
    // native call.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_webrtc__scoped_refptrT_ThreadWrap_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_webrtc__scoped_refptrT_ThreadWrap_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(SWIGTYPE_p_webrtc__scoped_refptrT_ThreadWrap_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
