namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Opaque pointer to a native sample vector. Nothing in this class frees the pointed-to memory.
/// </summary>
public class SWIGTYPE_p_std__vectorT_short_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_std__vectorT_short_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_std__vectorT_short_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_short_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
