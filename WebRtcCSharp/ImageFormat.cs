namespace WebRtcCSharp {

/// <summary>
/// Pixel layouts named after the native 32 bit words: FORMAT_ABGR is stored as the bytes R, G, B, A
/// and FORMAT_ARGB as B, G, R, A. BPP_24_BGR is three bytes per pixel, B, G, R.
/// </summary>
public enum ImageFormat {
  BPP_24_BGR = 1,
  FORMAT_ABGR = 2,
  FORMAT_ARGB = 3
}

}
