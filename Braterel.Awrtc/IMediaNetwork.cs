namespace Braterel.Awrtc
{
    /// <summary>
    /// A WebRTC network that also sends and receives audio and video. Configure sets the local
    /// media; poll GetConfigurationState until Successful or Failed.
    /// </summary>
    public interface IMediaNetwork : IWebRtcNetwork
    {
        void Configure(MediaConfig config);
        MediaConfigurationState GetConfigurationState();
        string GetConfigurationError();
        void ResetConfiguration();
        /// <summary>
        /// ConnectionId.INVALID returns the local frame, any other id that peer's remote frame.
        /// Null when there is no new frame.
        /// </summary>
        IFrame TryGetFrame(ConnectionId id);
        void SetVolume(double volume, ConnectionId id);
        bool HasAudioTrack(ConnectionId remoteUserId);
        bool HasVideoTrack(ConnectionId remoteUserId);
        bool IsMute();
        void SetMute(bool val);
    }

    /// <summary>
    /// Media network on the native layer: adds stats requests and the events they answer with.
    /// </summary>
    public interface INativeMediaNetwork : IMediaNetwork
    {
        void RequestStats();
        /// <summary>
        /// Next queued event, or null.
        /// </summary>
        RtcEvent DequeueRtcEvent();
    }
}
