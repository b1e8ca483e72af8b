using System;

namespace Braterel.Awrtc
{
    /// <summary>
    /// State of WebsocketNetwork's socket.
    /// </summary>
    public enum WebsocketConnectionStatus
    {
        NotConnected,
        Connecting,
        Connected,
        Disconnecting
    }

    /// <summary>
    /// State of WebsocketNetwork's listening address. Offline is the default.
    /// </summary>
    public enum WebsocketServerStatus
    {
        Offline,
        Starting,
        Online,
        ShuttingDown
    }

    /// <summary>
    /// Settings of a WebsocketNetwork. The network locks them: after that they can't be changed.
    /// </summary>
    public class Configuration
    {
        private int mHeartbeat = 30;
        private bool mLocked = false;

        /// <summary>
        /// Seconds between heartbeats while connected; 0 or less turns them off.
        /// </summary>
        public int Heartbeat
        {
            get { return mHeartbeat; }
            set
            {
                if (mLocked)
                    throw new InvalidOperationException("Configuration is locked: it is in use by a network.");
                mHeartbeat = value;
            }
        }

        public void Lock()
        {
            mLocked = true;
        }
    }
}
