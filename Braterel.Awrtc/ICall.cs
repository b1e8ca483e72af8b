using System;

namespace Braterel.Awrtc
{
    /// <summary>
    /// A call: configure media, Listen or Call, exchange messages and media. Events are raised
    /// through CallEvent from inside Update, on the thread that calls Update.
    /// </summary>
    public interface ICall : IDisposable
    {
        event CallEventHandler CallEvent;
        bool LocalFrameEvents { get; set; }
        void Configure(MediaConfig config);
        void Call(string address);
        void Listen(string address = null);
        void Send(string message);
        void Send(string message, bool reliable);
        bool Send(string message, bool reliable, ConnectionId id);
        void Send(byte[] data, bool reliable);
        bool Send(byte[] data, bool reliable, ConnectionId id);
        void Update();
        void SetVolume(double volume, ConnectionId remoteUserId);
        bool HasAudioTrack(ConnectionId remoteUserId);
        bool HasVideoTrack(ConnectionId remoteUserId);
        bool IsMute();
        void SetMute(bool val);
    }

    public delegate void CallEventHandler(object sender, CallEventArgs args);

    public enum CallEventType
    {
        WaitForIncomingCall,
        CallAccepted,
        CallEnded,
        FrameUpdate,
        Message,
        DataMessage,
        ConnectionFailed,
        ListeningFailed,
        ConfigurationComplete,
        ConfigurationFailed,
        AudioFrames,
        RtcEvent
    }

    public enum CallErrorType
    {
        Unknown
    }
}
