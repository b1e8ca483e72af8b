using System;

namespace Braterel.Awrtc.Base
{
    /// <summary>
    /// Close codes compared against the code passed to the websocket close callback.
    /// </summary>
    public class WebsocketCloseStatus
    {
        /// <summary>Normal transaction close status (websocket code 1000).</summary>
        public static readonly ushort NORMAL_CLOSURE = 1000;
        /// <summary>Abnormal transaction close status (websocket code 1006).</summary>
        public static readonly ushort ABNORMAL_CLOSURE = 1006;
        /// <summary>TLS Handshake failed transaction close status (websocket code 1015).</summary>
        public static readonly ushort TLS_HANDSHAKE = 1015;
        /// <summary>Unknown tranaction close status (websocket code 4000).</summary>
        public static readonly ushort UNKNOWN_WEBSOCKET_ERROR = 4000;
    }

    /// <summary>
    /// Global factory for websocket clients. SetDefault must be called before WebsocketNetwork
    /// connects, or WebsocketConnect throws.
    /// </summary>
    public abstract class AWebsocketFactory : IDisposable
    {
        static AWebsocketFactory sDefaultFactory;

        public static void SetDefault(AWebsocketFactory factory)
        {
            sDefaultFactory = factory;
        }

        public static AWebsocketFactory DefaultFactory { get { return sDefaultFactory; } }

        public abstract IWebsocketClient Create();

        /// <summary>
        /// Returns null when no default factory is set.
        /// </summary>
        public static IWebsocketClient CreateDefault()
        {
            if (sDefaultFactory == null)
                return null;
            return sDefaultFactory.Create();
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
