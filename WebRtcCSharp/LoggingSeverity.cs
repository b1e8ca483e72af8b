namespace WebRtcCSharp {

/// <summary>
/// Cast to int when passed to native code, so the order must match the native enum.
/// </summary>
public enum LoggingSeverity {
  LS_VERBOSE,
  LS_INFO,
  LS_WARNING,
  LS_ERROR,
  LS_NONE
}

}
