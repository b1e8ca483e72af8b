/*
 * Wraps a native pointer as an opaque handle whose contents C# code cannot inspect, only pass back
 * to native calls.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class SWIGTYPE_p_absl__optionalT_bool_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_absl__optionalT_bool_t(IntPtr cPtr, bool futureUse) {
    // The pointer is stored as given and is never checked, so a zero pointer is kept as well.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_absl__optionalT_bool_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_absl__optionalT_bool_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
