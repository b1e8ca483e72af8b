/*
 * Carries an opaque native pointer for passing back to native calls; C# code cannot read or change
 * the value it points to.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class SWIGTYPE_p_absl__optionalT_rtc__AdapterType_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_absl__optionalT_rtc__AdapterType_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_absl__optionalT_rtc__AdapterType_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_absl__optionalT_rtc__AdapterType_t obj) {
    // Null becomes a zero handle, so callers may pass null wherever this type is accepted.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
