using System.Text;

namespace Braterel.Awrtc.Base
{
    /// <summary>
    /// Some settings shared between peer- and signalling-network configurations
    /// </summary>
    public class CommonNetworkConfig : NetworkConfig
    {
        /// <summary>
        /// Optional: If in a call sessions a signaling network is present it will be stored here.
        /// This enables information exchange or a later reconnect after a
        /// peer to peer connection switch.
        /// 
        /// Most applications should request a signaling only call with the same signaling network so it can be shared.
        /// </summary>
        private IBasicNetwork mSignalingNetwork;

        /// <summary>
        /// Optional: If in a call sessions a signaling network is present it will be stored here.
        /// This enables information exchange or a later reconnect after a
        /// peer to peer connection switch.
        /// 
        /// Most applications should request a signaling only call with the same signaling network so it can be shared.
        /// </summary>
        public IBasicNetwork SignalingNetwork
        {
            get { return mSignalingNetwork; }
            set { mSignalingNetwork = value; }
        }

        /// <summary>
        /// Milliseconds; 60000 is one minute.
        /// </summary>
        int mSignalingTimeout = 60000;

        /// <summary>
        /// Maximum time to wait for the signalign connection to be connected.
        /// </summary>
        public int SignalingTimeout
        {
            get
            {
                return mSignalingTimeout;
            }

            set
            {
                mSignalingTimeout = value;
            }
        }

        /// <summary>
        /// Milliseconds; 15000 is 15 seconds.
        /// </summary>
        int mPeerConnectionTimeout = 15000;

        /// <summary>
        /// Maximum time to wait for the Peer2Peer connection to connect (including ice exchange)
        /// </summary>
        public int PeerConnectionTimeout
        {
            get
            {
                return mPeerConnectionTimeout;
            }

            set
            {
                mPeerConnectionTimeout = value;
            }
        }

        public CommonNetworkConfig()
        {
        }

        public CommonNetworkConfig(NetworkConfig config)
        {
            CopyFrom(config);
        }

        /// <summary>
        /// Copies the base settings always. The signaling network and both timeouts are copied only
        /// when the source is a CommonNetworkConfig; otherwise they keep their current values.
        /// </summary>
        public override void CopyFrom(NetworkConfig config)
        {
            base.CopyFrom(config);
            if (config is CommonNetworkConfig commonConfig)
            {
                // Copies the reference, so both configs share the same signaling network instance.
                this.mSignalingNetwork = commonConfig.mSignalingNetwork;
                this.mSignalingTimeout = commonConfig.mSignalingTimeout;
                this.mPeerConnectionTimeout = commonConfig.mPeerConnectionTimeout;
            }
        }

        protected override void ToStringBase(StringBuilder sb)
        {
            base.ToStringBase(sb);
            sb.Append(", SignalingNetwork: ");
            sb.Append(this.mSignalingNetwork);
            sb.Append(", SignalingTimeout: ");
            sb.Append(this.mSignalingTimeout);
            sb.Append(", PeerConnectionTimeout: ");
            sb.Append(this.mPeerConnectionTimeout);
        }
    }
}
