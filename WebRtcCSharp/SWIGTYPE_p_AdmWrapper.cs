/*
 * Holds a native pointer opaquely so C# code can hand it back to native calls without reading what
 * it points to.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class SWIGTYPE_p_AdmWrapper {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_AdmWrapper(IntPtr cPtr, bool futureUse) {
    // Pairing the pointer with this wrapper keeps the wrapper alive until a native call that
    // receives the handle returns.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_AdmWrapper() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_AdmWrapper obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
