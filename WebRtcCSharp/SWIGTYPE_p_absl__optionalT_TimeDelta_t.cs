/*
 * Keeps an opaque native pointer that the binding layer hands back to native calls, with no
 * members to read its contents.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class SWIGTYPE_p_absl__optionalT_TimeDelta_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_absl__optionalT_TimeDelta_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_absl__optionalT_TimeDelta_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_absl__optionalT_TimeDelta_t obj) {
    // A null wrapper yields a zero-pointer handle, so native calls receive a null pointer instead
    // of throwing here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
