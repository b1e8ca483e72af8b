using Braterel.Awrtc.Base;
using System;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using WebSocketSharp;

namespace Braterel.Awrtc.Native
{
    /// <summary>
    /// Websocket client adapter that turns the library's events into the IWebsocketClient callbacks
    /// and tracks the ready state.
    /// </summary>
    public class WebsocketSharpClient : IWebsocketClient
    {
        /// <summary>
        /// Static, so changing it affects every client that connects afterwards.
        /// </summary>
        public static SslProtocols sslProtocol = SslProtocols.Tls12;

        public event OnOpenCallback OnOpen;

        public event OnCloseCallback OnClose;

        public event OnErrorCallback OnError;

        public event OnMessageCallback OnMessage;
        public event OnTextMessageCallback OnTextMessage;

        WebSocketSharp.WebSocket mSocket;

        WebsocketReadyState mState;
        public WebsocketReadyState ReadyState
        {
            get { return mState; }
        }

        public System.Net.Security.RemoteCertificateValidationCallback CertCallback { get; set; }

        public WebsocketSharpClient()
        {
        }

        /// <summary>
        /// Each call creates a new socket; call it only once per client, since the old socket is
        /// not unsubscribed or closed here.
        /// </summary>
        public void Connect(string url)
        {
            string[] subProtocols = new string[] { };

            mSocket = new WebSocketSharp.WebSocket(url, subProtocols);
            


            mSocket.OnError += OnWebsocketOnError;
            mSocket.OnMessage += OnWebsocketOnMessage;
            mSocket.OnClose += OnWebsocketOnClose;

            // TLS settings only matter for secure urls. The callback is copied at connect time, so
            // later changes to CertCallback have no effect.
            if (url.StartsWith("wss"))
            {
                //if not set WebsocketSharp will use SSL3 which isn't supported.
                //To be sure we use the defines option by user.
                mSocket.SslConfiguration.EnabledSslProtocols = sslProtocol;
                mSocket.SslConfiguration.ServerCertificateValidationCallback = CertCallback;
            }
            // Returns right away; the result arrives through OnOpen, OnError or OnClose. OnOpen is
            // raised once Connect has returned: a message received while websocket-sharp still
            // opens makes it call Delegate.BeginInvoke, which .NET 10 does not support.
            System.Threading.Tasks.Task.Run(() =>
            {
                mSocket.Connect();
                if (mSocket.ReadyState == WebSocketState.Open)
                    OnWebsocketOnOpen(mSocket, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Throws if Connect has not been called yet, since mSocket is still null.
        /// </summary>
        public bool IsAlive()
        {
            return mSocket.IsAlive;
        }

        public void Send(byte[] data)
        {
            mSocket.Send(data);
        }

        public void Send(string data)
        {
            mSocket.Send(data);
        }

        private void OnWebsocketOnOpen(Object sender, EventArgs evt)
        {
            mState = WebsocketReadyState.OPEN;
            if (OnOpen != null)
            {
                OnOpen(this);
            }
        }

        private void OnWebsocketOnClose(Object sender, WebSocketSharp.CloseEventArgs evt)
        {            
            // State is CLOSING while OnClose runs and becomes CLOSED only after the handlers
            // return.
            mState = WebsocketReadyState.CLOSING;
            if (OnClose != null)
            {
                string message = null;
                if (evt != null)
                    message = evt.Reason;
                if (message == null)
                    message = "Unknown error";
                // evt is dereferenced here even though it was null-checked above.
                OnClose(this, evt.Code, message);
            }
            mState = WebsocketReadyState.CLOSED; 
        }

        private void OnWebsocketOnMessage(Object sender, WebSocketSharp.MessageEventArgs evt)
        {
            if (evt.IsBinary)
            {
                if (OnMessage != null)
                    OnMessage(this, evt.RawData);
            }
            else if (OnTextMessage != null)
                OnTextMessage(this, evt.Data);
        }

        private void OnWebsocketOnError(object sender, WebSocketSharp.ErrorEventArgs e)
        {
            if (OnError != null)
            {
                OnError(this, e.Message);
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (mSocket != null)
                    {
                        //remove all callbacks
                        mSocket.OnOpen -= OnWebsocketOnOpen;
                        mSocket.OnError -= OnWebsocketOnError;
                        mSocket.OnMessage -= OnWebsocketOnMessage;
                        mSocket.OnClose -= OnWebsocketOnClose;

                        //normally this is not necessary since websocket# closes automatically if no one has
                        //a ref to it but it doesn't hurt to be sure..
                        System.Threading.Tasks.Task.Run(mSocket.Close);
                    }
                }

                disposedValue = true;
            }
            // State becomes CLOSED on every call, even repeated ones.
            mState = WebsocketReadyState.CLOSED;
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
