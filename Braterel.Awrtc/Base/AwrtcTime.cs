/*
 * Lets tests replace the clock. AwrtcTime.Now returns the system time unless a test has injected a
 * MockTimeProvider, whose MockNow delegate then supplies the time. At most one provider is active
 * at a time: InjectProvider installs it, and disposing it calls Reset to remove it again.
 */
using System;

namespace Braterel.Awrtc.Base
{
    /// <summary>
    /// Only used for unit testing!
    /// </summary>
    internal sealed class MockTimeProvider : System.IDisposable
    {
        /// <summary>
        /// Returns the real local time until a test assigns another delegate.
        /// </summary>
        Func<DateTime> mMocker = () => { return DateTime.Now; };

        public Func<DateTime> MockNow
        {
            get { return mMocker; }
            set { mMocker = value; }
        }

        public DateTime Now
        {
            get
            {
                return MockNow();
            }
        }

        bool mWasDisposed = false;

        ~MockTimeProvider()
        {
            if(!mWasDisposed)
            {
                throw new InvalidOperationException("MockTimeProvider was not disposed correctly!");
            }
        }

        public void Dispose()
        {
            mWasDisposed = true;
            AwrtcTime.Reset(this);
        }
    }

    public class AwrtcTime
    {

        /// <summary>
        /// Null means real time. The field is static, so an injected provider affects every caller
        /// in the process.
        /// </summary>
        static MockTimeProvider sTimeProvider = null;

        public static DateTime Now
        {
            get
            {
                if(sTimeProvider == null)
                {
                    return DateTime.Now;
                }
                else
                {
                    return sTimeProvider.Now;
                }
            }
        }

        internal static MockTimeProvider InjectProvider()
        {
            if (sTimeProvider != null)
                throw new InvalidOperationException("Another MockTimeProvider is still in use. Make sure the previous test called Dispose correctly!");
            sTimeProvider = new MockTimeProvider();
            return sTimeProvider;
        }
        
        internal static void Reset(MockTimeProvider provider)
        {
            // Passing any provider other than the installed one throws, which catches overlapping
            // tests.
            if (sTimeProvider != provider)
                throw new InvalidOperationException("Attempting to call reset with a MockTimeProvider that is not active." +
                    "Trying to run two tests in parallel? This is not supported!");
            sTimeProvider = null;
        }

    }
}
