using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Braterel.Awrtc
{
    /// <summary>
    /// Settings of a call or network: ICE servers, signaling url (empty: in-process LocalNetwork)
    /// and the conference / renegotiation switches.
    /// </summary>
    public class NetworkConfig
    {
        private List<IceServer> mIceServers = new List<IceServer>();
        public List<IceServer> IceServers
        {
            get { return mIceServers; }
            set { mIceServers = value; }
        }

        private string mSignalingUrl;
        /// <summary>
        /// ws:// or wss:// url of the signaling server. Null or empty uses the in-process
        /// LocalNetwork.
        /// </summary>
        public string SignalingUrl
        {
            get { return mSignalingUrl; }
            set { mSignalingUrl = value; }
        }

        private bool mIsConference;
        /// <summary>
        /// Every call listens on the same address and gets a CallAccepted for each peer.
        /// </summary>
        public bool IsConference
        {
            get { return mIsConference; }
            set { mIsConference = value; }
        }

        private bool mAllowRenegotiation;
        /// <summary>
        /// Allows Configure during a call to replace the local stream.
        /// </summary>
        public bool AllowRenegotiation
        {
            get { return mAllowRenegotiation; }
            set { mAllowRenegotiation = value; }
        }

        private bool mKeepSignalingAlive;
        /// <summary>
        /// Keeps the signaling connection after the direct connection is up.
        /// </summary>
        public bool KeepSignalingAlive
        {
            get { return mKeepSignalingAlive; }
            set { mKeepSignalingAlive = value; }
        }

        private int mMaxIceRestart;
        /// <summary>
        /// ICE restarts tried after the direct connection drops. 0 turns them off.
        /// </summary>
        public int MaxIceRestart
        {
            get { return mMaxIceRestart; }
            set { mMaxIceRestart = value; }
        }

        /// <summary>
        /// Copies every setting; the server list is copied into a new list.
        /// </summary>
        public virtual void CopyFrom(NetworkConfig config)
        {
            mIceServers = config.mIceServers == null ? null : new List<IceServer>(config.mIceServers);
            mSignalingUrl = config.mSignalingUrl;
            mIsConference = config.mIsConference;
            mAllowRenegotiation = config.mAllowRenegotiation;
            mKeepSignalingAlive = config.mKeepSignalingAlive;
            mMaxIceRestart = config.mMaxIceRestart;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetType().Name);
            sb.Append("{");
            ToStringBase(sb);
            sb.Append("}");
            return sb.ToString();
        }

        protected virtual void ToStringBase(StringBuilder sb)
        {
            sb.Append("IceServers: [");
            if (mIceServers != null)
                sb.Append(string.Join(", ", mIceServers));
            sb.Append("], SignalingUrl: ");
            sb.Append(mSignalingUrl);
            sb.Append(", IsConference: ");
            sb.Append(mIsConference);
            sb.Append(", AllowRenegotiation: ");
            sb.Append(mAllowRenegotiation);
            sb.Append(", KeepSignalingAlive: ");
            sb.Append(mKeepSignalingAlive);
            sb.Append(", MaxIceRestart: ");
            sb.Append(mMaxIceRestart);
        }
    }

    /// <summary>
    /// One stun:, turn: or turns: server with optional credentials. Equal when urls, username and
    /// credential are equal.
    /// </summary>
    public class IceServer
    {
        private readonly string[] mUrls;
        public string[] Urls { get { return mUrls; } }

        private readonly string mUsername;
        public string Username { get { return mUsername; } }

        private readonly string mCredential;
        public string Credential { get { return mCredential; } }

        public IceServer(string url, string username = "", string credential = "")
            : this(new string[] { url }, username, credential)
        {
        }

        public IceServer(string[] urls, string username = "", string credential = "")
        {
            mUrls = urls ?? new string[0];
            mUsername = username;
            mCredential = credential;
        }

        public override bool Equals(object obj)
        {
            IceServer other = obj as IceServer;
            return other != null && mUrls.SequenceEqual(other.mUrls)
                && mUsername == other.mUsername && mCredential == other.mCredential;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>
        /// The credential is masked, so configs can be logged.
        /// </summary>
        public override string ToString()
        {
            return "{urls: [" + string.Join(", ", mUrls) + "], username: " + mUsername
                + ", credential: " + (string.IsNullOrEmpty(mCredential) ? mCredential : "***") + "}";
        }
    }
}
