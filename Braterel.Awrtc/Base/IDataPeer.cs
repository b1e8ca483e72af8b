using System;

namespace Braterel.Awrtc.Base
{
    /// <summary>
    /// One WebRTC peer carrying data: its signaling goes through DequeueSignalingMessage and
    /// AddSignalingMessage, received messages through DequeueEvent.
    /// </summary>
    public interface IDataPeer : IDisposable
    {
        int LocalId { get; }
        PeerConnectionState ConnectionState { get; }
        PeerSignalingState SignalingState { get; }
        void Update();
        /// <summary>
        /// Lets both sides agree which one starts signaling.
        /// </summary>
        void NegotiateSignaling();
        /// <summary>
        /// Starts signaling from this side without negotiating.
        /// </summary>
        void StartSignaling();
        void AddSignalingMessage(string msg);
        bool DequeueSignalingMessage(out string msg);
        bool DequeueEvent(out DcMessageEvent ev);
        bool SendData(byte[] data, int offset, int length, bool reliable);
        int GetBufferedAmount(bool reliable);
    }

    /// <summary>
    /// A peer that also sends a local stream and receives a remote one.
    /// </summary>
    public interface IMediaPeer : IDataPeer
    {
        /// <summary>
        /// Null until the other side's stream arrives.
        /// </summary>
        IInternalMediaStream RemoteStream { get; }
        void AddLocalStream(IInternalMediaStream stream);
        void RemoveLocalStream();
    }

    /// <summary>
    /// A local or remote audio/video stream.
    /// </summary>
    public interface IInternalMediaStream : IDisposable
    {
        bool HasAudioTrack();
        bool HasVideoTrack();
        /// <summary>
        /// The newest frame, or null when there is none.
        /// </summary>
        IFrame TryGetFrame();
        void SetVolume(double volume);
        bool IsMute();
        void SetMute(bool value);
    }
}
