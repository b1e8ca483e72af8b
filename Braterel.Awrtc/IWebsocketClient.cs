using System;

namespace Braterel.Awrtc
{
    public delegate void OnOpenCallback(object sender);
    public delegate void OnCloseCallback(object sender, int code, string reason);
    public delegate void OnErrorCallback(object sender, string error);
    public delegate void OnMessageCallback(object sender, byte[] message);
    public delegate void OnTextMessageCallback(object sender, string message);

    public enum WebsocketReadyState
    {
        CONNECTING,
        OPEN,
        CLOSING,
        CLOSED
    }

    /// <summary>
    /// A websocket client as WebsocketNetwork uses it. Callbacks may come on any thread.
    /// </summary>
    public interface IWebsocketClient : IDisposable
    {
        event OnOpenCallback OnOpen;
        event OnCloseCallback OnClose;
        event OnErrorCallback OnError;
        event OnMessageCallback OnMessage;
        event OnTextMessageCallback OnTextMessage;
        WebsocketReadyState ReadyState { get; }
        /// <summary>
        /// Returns at once; the outcome comes as OnOpen, or OnError / OnClose.
        /// </summary>
        void Connect(string url);
        bool IsAlive();
        void Send(byte[] data);
        void Send(string data);
    }
}
