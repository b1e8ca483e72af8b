using System;

namespace Braterel.Awrtc
{
    /// <summary>
    /// The library's log: every line goes to standard error as "LEVEL tag: message".
    /// </summary>
    public static class SLog
    {
        public static void L(string msg, string tag = null)
        {
            Write("INFO", msg, tag);
        }

        public static void LW(string msg, string tag = null)
        {
            Write("WARNING", msg, tag);
        }

        public static void LE(string msg, string tag = null)
        {
            Write("ERROR", msg, tag);
        }

        private static void Write(string level, string msg, string tag)
        {
            // Console.Error is read on each line, so a redirect through Console.SetError applies.
            Console.Error.WriteLine(tag == null ? level + ": " + msg : level + " " + tag + ": " + msg);
        }
    }
}
