/*
 * Carries a native pointer, opaque to managed code, in a HandleRef for passing to native calls;
 * nothing here dereferences or frees it.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_webrtc__VideoFrame {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_webrtc__VideoFrame(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_webrtc__VideoFrame() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_webrtc__VideoFrame obj) {
    // A null wrapper yields a zero pointer rather than throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(SWIGTYPE_p_webrtc__VideoFrame obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
