/*
 * Turns any network config into a CommonNetworkConfig and makes sure it carries a signaling
 * network. When none is set, it uses an in-process LocalNetwork if there is no signaling URL, or a
 * WebsocketNetwork for that URL otherwise.
 */
using System;

namespace Braterel.Awrtc.Base
{
    public abstract class AAwrtcFactory
    {
        protected virtual CommonNetworkConfig InitConfig(NetworkConfig inConfig)
        {
            if (inConfig == null)
                throw new ArgumentNullException("NetworkConfig config can't be null");

            //make sure the network config is a instant of CommonNetworkConfig
            CommonNetworkConfig config = new CommonNetworkConfig(inConfig);
            // A signaling network already set on the config is kept as it is, so callers can
            // supply their own.
            if (config.SignalingNetwork == null)
            {
                IBasicNetwork signalingChannel;
                if (String.IsNullOrEmpty(config.SignalingUrl))
                {
                    signalingChannel = new LocalNetwork();
                }
                else
                {
                    signalingChannel = new WebsocketNetwork(config.SignalingUrl, null);
                }
                config.SignalingNetwork = signalingChannel;
            }
            return config;
        }
    }
}
