namespace WebRtcCSharp {
public class WebRtcSwig {
  /// <summary>
  /// Fetched once from native code when the type first initializes.
  /// </summary>
  public static readonly string SLOG_PREFIX = WebRtcSwigPINVOKE.SLOG_PREFIX_get();

  public WebRtcSwig() {
  }
}
}
