/*
 * Keeps a native pointer as an opaque handle that native calls receive through getCPtr and C# code
 * never reads.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class SWIGTYPE_p_cricket__MediaConfig {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_cricket__MediaConfig(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_cricket__MediaConfig() {
    // With no pointer supplied, the handle holds zero and no wrapper, which getCPtr returns
    // unchanged.
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_cricket__MediaConfig obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
