/*
 * Stores a native pointer in a HandleRef that C# code only passes back to native calls and never
 * dereferences.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class SWIGTYPE_p_absl__optionalT_CryptoOptions_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_absl__optionalT_CryptoOptions_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_absl__optionalT_CryptoOptions_t() {
    // Subclasses start with no native object: a zero pointer and no wrapper tied to the handle.
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_absl__optionalT_CryptoOptions_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
