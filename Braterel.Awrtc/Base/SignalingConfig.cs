/*
 * A CommonNetworkConfig whose Network property is another name for SignalingNetwork, so the
 * constructor's network is stored there.
 */
namespace Braterel.Awrtc.Base
{
    public class SignalingConfig : CommonNetworkConfig
    {
        /// <summary>
        /// The Network used to communicate
        /// </summary>
        public IBasicNetwork Network {
            get { return SignalingNetwork; }
            set { SignalingNetwork = value; }}

        public SignalingConfig(IBasicNetwork network)
        {
            this.Network = network;
        }
    }
}
