namespace Braterel.Awrtc
{
    /// <summary>
    /// Event of the native WebRTC layer for one connection.
    /// </summary>
    public class RtcEvent
    {
        private ConnectionId mConnectionId;
        public ConnectionId ConnectionId
        {
            get { return mConnectionId; }
            set { mConnectionId = value; }
        }

        public RtcEvent(ConnectionId id)
        {
            mConnectionId = id;
        }
    }

    /// <summary>
    /// Answer to a stats request: the native layer's report as text.
    /// </summary>
    public class StatsEvent : RtcEvent
    {
        private string mReports;
        public string Reports { get { return mReports; } }

        public StatsEvent(ConnectionId id, string reports) : base(id)
        {
            mReports = reports;
        }
    }
}
