/*
 * Keeps a native pointer in a HandleRef so interop code can forward it to native calls; no method
 * here releases the native object.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_webrtc__scoped_refptrT_webrtc__AudioDeviceModule_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_webrtc__scoped_refptrT_webrtc__AudioDeviceModule_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_webrtc__scoped_refptrT_webrtc__AudioDeviceModule_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_webrtc__scoped_refptrT_webrtc__AudioDeviceModule_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(SWIGTYPE_p_webrtc__scoped_refptrT_webrtc__AudioDeviceModule_t obj) {
    // Returns exactly what getCPtr returns and leaves the stored pointer untouched; a null wrapper
    // again maps to a zero pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
