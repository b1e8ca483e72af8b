/*
 * Provides the platform-independent half of a WebRTC peer. It buffers outgoing signaling strings,
 * routes incoming ones, and runs a random-number role negotiation that decides which side starts
 * signaling. It also tracks connection and signaling state, while subclasses supply the actual
 * peer connection through the Forward* methods and fill the data channel event queue. A caller
 * calls SetupPeer, then either NegotiateSignaling (both sides negotiate) or StartSignaling (this
 * side starts outright). After that it keeps draining DequeueSignalingMessage to its signaling
 * channel and feeds remote strings into AddSignalingMessage. Incoming strings that parse as a
 * 32-bit integer count as negotiation numbers, and all others go to the subclass.
 */
using System;
using System.Collections.Generic;

namespace Braterel.Awrtc.Base
{
    public abstract class AWebRtcPeer
    {
        /// <summary>
        /// These switches are static, so they affect every peer in the process. Each one drops any
        /// signaling message, incoming or outgoing, that contains the matching ICE candidate type
        /// text.
        /// </summary>
        public static bool sDebugIgnoreTypHost = false;
        public static bool sDebugIgnoreTypSrflx = false;
        public static bool sDebugIgnoreTypPrflx = false;
        public static bool sDebugIgnoreTypRelay = false;

        protected static readonly string sLabelReliable = "reliable";
        protected static readonly string sLabelUnreliable = "unreliable";

        public static readonly string LOGTAG = "Peer";

        /// <summary>
        /// Set by NegotiateSignaling. Once true, a number received from the remote is compared
        /// against mRandomNumberSent instead of first prompting this side to send its own number.
        /// </summary>
        protected bool mInActiveRoleNegotiation = false;

        /// <summary>
        /// Last number that was sent by this peer for role negotiation
        /// </summary>
        int mRandomNumberSent = 0;
        readonly int mLocalId;

        PeerConnectionState mConnectionState;
        PeerSignalingState mSignalingState;

        /// <summary>
        /// Strings waiting for the caller to pull with DequeueSignalingMessage and deliver to the
        /// remote side, including negotiation numbers.
        /// </summary>
        Queue<string> mOutgoingSignalingQueue = new Queue<string>();

        /// <summary>
        /// Data channel messages that subclasses add through EnqueueOutgoingEvent and callers read
        /// with DequeueEvent.
        /// </summary>
        Queue<DcMessageEvent> mEvents = new Queue<DcMessageEvent>();


        protected SLogger mLog;

        bool mIsDisposed = false;

        protected abstract void ForwardOnDispose();

        protected abstract bool ForwardSetupPeer(IceServer[] lIceServers);
        protected abstract void ForwardSignalingToPeer(string msg);

        public abstract void Update();

        /// <summary>
        /// Cleared by StartSignaling; after that, numbers from the remote side are logged and
        /// ignored.
        /// </summary>
        protected bool mUseRoleNegotiation = true;

        protected abstract void ForwardStartSignaling();

        public int LocalId
        {
            get
            {
                return mLocalId;
            }
        }

        public PeerConnectionState ConnectionState
        {
            get { return mConnectionState; }
        }

        public PeerSignalingState SignalingState
        {
            get { return mSignalingState; }
        }

        /// <summary>
        /// The log tag joins LOGTAG and the id, so id 3 logs as "Peer3".
        /// </summary>
        public AWebRtcPeer(SLogger baseLogger, int id)
        {
            mLocalId = id;
            mLog = baseLogger.CreateSub(LOGTAG + mLocalId.ToString());
        }

        public void NegotiateSignaling()
        {
            // Seeded from a new Guid's hash on every call. Next() then yields a non-negative value
            // below int.MaxValue.
            Random rnd = new System.Random(Guid.NewGuid().GetHashCode());
            int newNumber = rnd.Next();

            mRandomNumberSent = newNumber;
            mInActiveRoleNegotiation = true;
            string strNumber = newNumber.ToString();
            L("Start role negotiation " + strNumber);
            // The number travels through the same queue as ordinary signaling. The other side
            // recognises it only because it parses as an integer.
            EnqueueOutgoingSignaling(strNumber);
        }

        /// <summary>
        /// Returns true when the message must be dropped. The checks use substring matching, and a
        /// null message never matches.
        /// </summary>
        private bool DoDebugFilter(string msg, bool outgoing)
        {
            string inOut = "incoming";
            if (outgoing)
            {
                inOut = "outgoing";
            }
            if (sDebugIgnoreTypHost && msg != null && msg.Contains("typ host"))
            {
                LW("Dropping " + inOut + " typ host signaling message due to flag sDebugIgnoreTypHost=true");
                return true;
            }
            if (sDebugIgnoreTypSrflx && msg != null && msg.Contains("typ srflx"))
            {
                LW("Dropping " + inOut + "  typ srflx signaling message due to flag sDebugIgnoreTypSrflx=true");
                return true;
            }
            if (sDebugIgnoreTypPrflx && msg != null && msg.Contains("typ prflx"))
            {
                LW("Dropping " + inOut + "  typ prflx signaling message due to flag sDebugIgnoreTypPrflx=true");
                return true;
            }
            if (sDebugIgnoreTypRelay && msg != null && msg.Contains("typ relay"))
            {
                LW("Dropping " + inOut + " typ relay signaling message due to flag sDebugIgnoreTypRelay=true");
                return true;
            }
            return false;
        }

        protected void EnqueueOutgoingSignaling(string msg)
        {
            L("OUT: Signaling message " + msg);
            if (DoDebugFilter(msg, true))
                return;
            mOutgoingSignalingQueue.Enqueue(msg);
        }

        protected void UpdateConnectionState(PeerConnectionState state)
        {
            L("Connection status change: " + mConnectionState.ToString() + " to " + state.ToString());
            mConnectionState = state;
        }

        protected void UpdateSignalingState(PeerSignalingState state)
        {
            L("Signaling status change: " + mSignalingState.ToString() + " to " + state.ToString());
            mSignalingState = state;
        }

        private bool IsNumber(string msg)
        {
            int result;
            return Int32.TryParse(msg, out result);
        }


        /// <summary>
        /// Worked example: this side sent 700 and receives 250, so it starts signaling. The remote
        /// side receives 700, which is larger than its 250, so it waits. On a tie, each side that
        /// receives an equal number sends a fresh one and the comparison repeats.
        /// </summary>
        private void HandleSignalingNegotiation(string msg)
        {
            int number;
            if (Int32.TryParse(msg, out number))
            {
                //only continue if this peer is actively listening to negotiations
                //so at no time a peer will negotiate during an already ongoing call
                if (mUseRoleNegotiation)
                {
                    // If the remote negotiated first, this side sends its own number now. The
                    // comparison below then uses that fresh value, and the remote gets a number to
                    // compare against.
                    if (!mInActiveRoleNegotiation)
                    {
                        NegotiateSignaling();
                    }
                    //if the local number is larger than the number received the local end wins
                    if (number < mRandomNumberSent)
                    {
                        L("Role negotiation complete. Starting signaling.");

                        StartSignalingInternal();
                    }
                    //if the number is the exact same as the local one try again
                    else if (number == mRandomNumberSent)
                    {
                        L("Retrying role negotiation");
                        NegotiateSignaling();
                    }
                    else
                    {
                        L("Role negotiation complete. Waiting for signaling.");
                    }
                }
                else
                {
                    L("Other side attempted role negotiation but this is inactive. Ignored " + number.ToString());
                }
            }
            else
            {
                LW("Unable to parse number received from remote peer: " + msg);
            }
        }

        /// <summary>
        /// On failure the connection state becomes Closed, and on success it becomes NotConnected.
        /// The signaling state is left as it was.
        /// </summary>
        public bool SetupPeer(IceServer[] urls)
        {
            var result = this.ForwardSetupPeer(urls);
            if (!result)
            {
                LE("Error during peer setup! Peer can not be used.");
                mConnectionState = PeerConnectionState.Closed;
                return result;
            }
            else
            {
                mConnectionState = PeerConnectionState.NotConnected;
                return result;
            }

        }

        public void AddSignalingMessage(string msg)
        {
            L("IN : Signaling message " + msg);
            // A message dropped by the debug filter returns here, before it can mark signaling as
            // started.
            if (DoDebugFilter(msg, false))
                return;
            //first signaling message was received
            mSignalingState = PeerSignalingState.InSignaling;

            // Any string that Int32.TryParse accepts, such as "123" or "-5", is handled as role
            // negotiation and never reaches the subclass.
            if (IsNumber(msg))
            {
                this.HandleSignalingNegotiation(msg);
            }
            else
            {
                ForwardSignalingToPeer(msg);
            }

        }

        public bool DequeueSignalingMessage(out string msg)
        {
            // An empty queue returns false with msg set to null.
            if (mOutgoingSignalingQueue.Count > 0)
            {
                msg = mOutgoingSignalingQueue.Dequeue();
                return true;
            }
            msg = null;
            return false;
        }

        public bool DequeueEvent(out DcMessageEvent ev)
        {
            // The lock covers only the queue read; ev is set outside it when the queue is empty.
            lock (mEvents)
            {
                if (mEvents.Count > 0)
                {
                    ev = mEvents.Dequeue();
                    return true;
                }
            }
            ev = null;
            return false;
        }

        protected void EnqueueOutgoingEvent(bool reliable, MessageDataBuffer buffer)
        {
            this.mEvents.Enqueue(new DcMessageEvent(reliable, buffer));
        }

        /// <summary>
        /// For a side that should begin without negotiating. Turning negotiation off first means a
        /// number arriving later from the remote is ignored instead of restarting signaling.
        /// </summary>
        public void StartSignaling()
        {
            this.mUseRoleNegotiation = false;
            this.StartSignalingInternal();
        }

        /// <summary>
        /// Shared by StartSignaling and by the winning branch of HandleSignalingNegotiation.
        /// </summary>
        protected void StartSignalingInternal()
        {
            mSignalingState = PeerSignalingState.InSignaling;
            this.ForwardStartSignaling();
        }


        /// <summary>
        /// Convenience function to ease logging
        /// </summary>
        /// <param name="msg"></param>
        protected void L(string msg)
        {
            mLog.L(msg);
        }

        /// <summary>
        /// Convenience function to ease logging
        /// </summary>
        /// <param name="msg"></param>
        protected void LW(string msg)
        {
            mLog.LW(msg);
        }

        /// <summary>
        /// Convenience function to ease logging
        /// </summary>
        /// <param name="msg"></param>
        protected void LE(string msg)
        {
            mLog.LE(msg);
        }

        protected bool IsDisposed { get { return mIsDisposed; } }

        /// <summary>
        /// Only the first call reaches ForwardOnDispose; later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                mIsDisposed = true;
                this.ForwardOnDispose();
            }
        }
    }
}
