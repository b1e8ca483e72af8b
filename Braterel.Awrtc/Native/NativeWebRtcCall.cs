/*
 * Adapts the generic call to the native backend. At construction it gets a media network from the
 * native factory, requires it to implement INativeMediaNetwork, and hands it to the base class.
 * Update drains the network's queued RTC events after base processing, and HandleMediaEvents
 * drains queued audio frames for each connection. Each event and each batch of frames is raised as
 * a call event. Dispose releases the network and reports to the factory, which removes the call
 * and raises LastCallDisposed once no calls remain.
 */
using Braterel.Awrtc;
using System;
using WebRtcCSharp;
using Braterel.Awrtc.Base;

namespace Braterel.Awrtc.Native
{
    public class NativeWebRtcCall : AWebRtcCall
    {
        protected NativeAwrtcFactory mFactory;

        public NativeWebRtcCall(NativeAwrtcFactory factory, CommonNetworkConfig config)
            : base(config)
        {
            mFactory = factory;
            // CreateMediaNetwork throws if the factory is not initialized, so a call can only be
            // built from a working factory.
            IMediaNetwork network = mFactory.CreateMediaNetwork(config);

            if (network == null)
            {
                throw new System.InvalidOperationException("Failed to create network. Factory returned null. This is likely due to an invalid CommonNetworkConfig argument or  the used platform/factory does not support feature requested.");
            }
            // Update and RequestStats depend on the native interface, so a wrong network type is
            // rejected here at construction.
            if (!(network is INativeMediaNetwork))
            {
                throw new System.InvalidOperationException("Factory did not create network of type NativeMediaNetwork. This might indicate a bug in the used factory.");
            }
            Initialize(network);
        }

        public void RequestStats()
        {
            // After Dispose the network is null and the request is silently skipped.
            if (mNetwork != null)
            {
                INativeMediaNetwork network = mNetwork as INativeMediaNetwork;
                if (network == null)
                {
                    throw new System.InvalidOperationException("Network is not of type INativeMediaNetwork.");
                }
                network.RequestStats();
            }
        }


        public override void Update()
        {
            base.Update();

            INativeMediaNetwork nativeNetwork = mNetwork as INativeMediaNetwork;
            if (nativeNetwork != null)
            {
                //get all native rtc events
                RtcEvent rtcEvent = null;
                // The loop runs until the queue returns null, so every event queued since the last
                // Update is raised in this one call.
                while ((rtcEvent = nativeNetwork.DequeueRtcEvent()) != null)
                {
                    TriggerCallEvent(new RtcEventArgs(rtcEvent));
                }
            }
        }

        protected override void HandleMediaEvents()
        {
            base.HandleMediaEvents();
            //get all audio frames triggers
            NativeMediaNetwork nativeNetwork = mNetwork as NativeMediaNetwork;
            if (nativeNetwork == null)
                return;
            // Frames are read per connection ID from the base class's list, and all queued frames
            // for one connection are drained before moving to the next.
            foreach (ConnectionId id in mConnectionIds)
            {
                // Handlers run between iterations, and Dispose sets mNetwork to null, so the loop
                // stops once that has happened.
                if (mNetwork == null)
                    return;
                AudioFrames frames = null;
                while ((frames = nativeNetwork.DequeueAudioFrames(id)) != null)
                {
                    TriggerCallEvent(new AudioFramesEventArgs(id, frames));
                }
            }


        }

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first, then the network is disposed and the factory notified.
            // Clearing mFactory keeps a repeated Dispose from notifying the factory twice.
            base.Dispose(disposing);
            if (disposing)
            {
                if (mNetwork != null)
                    mNetwork.Dispose();
                mNetwork = null;

                if (mFactory != null)
                {
                    mFactory.OnCallDisposed(this);
                }
                mFactory = null;
            }
        }
    }
}
