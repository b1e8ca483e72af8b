namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

public class WebRtcWrap {
  /// <summary>
  /// Fetched once from native code when the type first initializes.
  /// </summary>
  public static readonly string SLOG_PREFIX = WebRtcSwigPINVOKE.SLOG_PREFIX_get();

  public static bool IsDebugBuild() {
    bool ret = WebRtcSwigPINVOKE.IsDebugBuild();
    return ret;
  }

  /// <summary>
  /// The native side keeps only a function pointer to callback. The caller must keep callback
  /// alive until ResetLogCallback, or the native side would call a collected delegate.
  /// </summary>
  public static void SetLogCallback(LogCallback callback, LoggingSeverity severity) {
    WebRtcSwigPINVOKE.SetLogCallback((callback == null) ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(callback), (int)severity);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void ResetLogCallback() {
    WebRtcSwigPINVOKE.ResetLogCallback();
  }

  public static void SetDebugLogLevel(LoggingSeverity level) {
    WebRtcSwigPINVOKE.SetDebugLogLevel((int)level);
  }

  public static string GetVersion() {
    string ret = WebRtcSwigPINVOKE.GetVersion();
    return ret;
  }

  public static string GetWebRtcVersion() {
    string ret = WebRtcSwigPINVOKE.GetWebRtcVersion();
    return ret;
  }

  /// <summary>
  /// The returned buffer owns its native memory, and disposing it frees that memory.
  /// </summary>
  public static MessageBuffer Alloc(int size) {
    IntPtr cPtr = WebRtcSwigPINVOKE.Alloc(size);
    MessageBuffer ret = (cPtr == IntPtr.Zero) ? null : new MessageBuffer(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Copies the first len bytes of buffer into data. data must hold at least len bytes.
  /// </summary>
  public static void Copy(MessageBuffer buffer, byte[] data, uint len) {
    WebRtcSwigPINVOKE.Copy(MessageBuffer.getCPtr(buffer), data, len);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public WebRtcWrap() {
  }
}

}
