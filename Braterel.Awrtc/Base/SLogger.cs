using System;

namespace Braterel.Awrtc.Base
{
    /// <summary>
    /// Writes to SLog with a fixed tag; CreateSub makes a logger tagged "parent.name".
    /// </summary>
    public class SLogger
    {
        private readonly string mTag;

        public SLogger(string tag)
        {
            mTag = tag;
        }

        public SLogger CreateSub(string name)
        {
            return new SLogger(mTag + "." + name);
        }

        public void L(string msg)
        {
            SLog.L(msg, mTag);
        }

        public void LW(string msg)
        {
            SLog.LW(msg, mTag);
        }

        public void LE(string msg)
        {
            SLog.LE(msg, mTag);
        }

        public void LogException(Exception e)
        {
            SLog.LE(e.ToString(), mTag);
        }
    }
}
