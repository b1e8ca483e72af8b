/*
 * Stores a native pointer opaquely so the binding layer can pass it back to native calls without
 * exposing its contents.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class SWIGTYPE_p_absl__string_view {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_absl__string_view(IntPtr cPtr, bool futureUse) {
    // Binding the handle to this wrapper stops the garbage collector from reclaiming it while a
    // native call is running.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_absl__string_view() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_absl__string_view obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
