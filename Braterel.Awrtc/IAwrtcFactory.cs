using System;
using Braterel.Awrtc.Base;

namespace Braterel.Awrtc
{
    /// <summary>
    /// What an app creates its calls and networks with.
    /// </summary>
    public interface IAwrtcFactory : IDisposable
    {
        ICall CreateCall(NetworkConfig config);
        /// <summary>
        /// The call signals over the given network instead of one made from the config.
        /// </summary>
        ICall CreateCall(NetworkConfig config, IBasicNetwork signalingNetwork);
        IMediaNetwork CreateMediaNetwork(NetworkConfig config);
        IWebRtcNetwork CreateBasicNetwork(NetworkConfig config);
        string[] GetVideoDevices();
        bool CanSelectVideoDevice();
    }
}
