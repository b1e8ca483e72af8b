namespace WebRtcCSharp {

using System.Runtime.InteropServices;

/// <summary>
/// Receives one native log line per call, possibly from a native thread. Native code calls it
/// through a function pointer with a UTF-8 string.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void LogCallback([MarshalAs(UnmanagedType.LPUTF8Str)] string message);

}
