/*
 * Holds per-peer settings: ICE servers, ICE restart limit, direct connection timeout, logger, id
 * and group id. A PeerConfig can be built from a NetworkConfig, which supplies the timeout only
 * when it is a CommonNetworkConfig, or copied from another PeerConfig. Equality compares every
 * field except the logger, and the hash comes from ToString, which covers those same fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Braterel.Awrtc.Base
{
    public class PeerConfig
    {
        /// <summary>
        /// The setter rejects null, and the converting and copying constructors each build a new
        /// list, so later edits to the source list don't show up here.
        /// </summary>
        List<IceServer> mIceServers = new List<IceServer>();
        int mMaxIceRestart = 0;
        /// <summary>
        /// Kept at this default when the source config is not a CommonNetworkConfig.
        /// </summary>
        int mDirectConnectionTimeout = 15000;

        SLogger mBaseLogger;

        /// <summary>
        /// Converts a config to a PeerConfig
        /// Copies the ice servers, the ice restart limit and the peer connection timeout.
        /// </summary>
        /// <param name="config"></param>
        public PeerConfig(NetworkConfig config, SLogger logger, int id, int groupId) : this(logger, id, groupId)
        {
            // Copied into a new list; the List constructor throws if config.IceServers is null.
            this.mIceServers = new List<IceServer>(config.IceServers);
            this.mMaxIceRestart = config.MaxIceRestart;
            // Only CommonNetworkConfig carries a peer connection timeout; other configs leave the
            // 15000 default in place.
            if (config is CommonNetworkConfig commonConfig)
            {
                this.mDirectConnectionTimeout = commonConfig.PeerConnectionTimeout;
            }
        }

        /// <summary>
        /// List of servers to use.
        /// </summary>
        public List<IceServer> IceServers
        {
            get { return mIceServers; }
            set
            {
                // Keeps the list non-null so that Equals, ToString and the copy constructor can
                // iterate it without checks.
                if (value == null)
                {
                    throw new NullReferenceException("IceServers is not allowed to be null.");
                }
                mIceServers = value;
            }
        }

        /// <summary>
        /// Maximum count for ice restarts.
        /// </summary>
        public int MaxIceRestart
        {
            get { return mMaxIceRestart; }
            set { mMaxIceRestart = value; }
        }

        /// <summary>
        /// Maximum time that may pass between calling setup / start signaling
        /// and connecting. If this is exceeded a connection failed event is triggered.
        /// </summary>
        public int DirectConnectionTimeout
        {
            get
            {
                return mDirectConnectionTimeout;
            }

            set
            {
                mDirectConnectionTimeout = value;
            }
        }

        public SLogger BaseLogger
        {
            get
            {
                return mBaseLogger;
            }

            set
            {
                mBaseLogger = value;
            }
        }

        public int GroupId { get; set; }
        public int Id { get; set; }


        public PeerConfig(SLogger logger, int id, int groupId)
        {
            this.BaseLogger = logger;
            this.Id = id;
            this.GroupId = groupId;
        }

        /// <summary>
        /// ICE servers are compared in order with SequenceEqual, so the same servers listed in a
        /// different order count as unequal. BaseLogger is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            PeerConfig config = obj as PeerConfig;
            if (config == null)
                return false;

            return mMaxIceRestart == config.mMaxIceRestart &&
                   this.mIceServers.SequenceEqual(config.IceServers) &&
                   mDirectConnectionTimeout == config.mDirectConnectionTimeout &&
                   this.Id == config.Id &&
                   this.GroupId == config.GroupId;
        }

        /// <summary>
        /// Lists each ICE server followed by a comma, then the restart limit, timeout, id and group
        /// id.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("IceServers:[");
            foreach (var v in mIceServers)
            {
                sb.Append(v);
                sb.Append(",");
            }
            sb.Append("], ");
            sb.Append("MaxIceRestart: ");
            sb.Append(mMaxIceRestart);
            sb.Append(",");
            sb.Append("DirectConnectionTimeout: ");
            sb.Append(mDirectConnectionTimeout);
            sb.Append(",");
            sb.Append("Id: ");
            sb.Append(this.Id);
            sb.Append(",");
            sb.Append("GroupId: ");
            sb.Append(this.GroupId);
            return sb.ToString();
        }

        public override int GetHashCode()
        {
            // Built from ToString, which contains the same fields Equals compares, so two equal
            // configs produce the same string.
            return this.ToString().GetHashCode();
        }


        /// <summary>
        /// Copies the settings
        /// </summary>
        /// <param name="other"></param>
        public PeerConfig(PeerConfig other) : this(other.BaseLogger, other.Id, other.GroupId)
        {
            // Builds a new list so the copy and the original can change their server lists
            // independently.
            mIceServers = new List<IceServer>(other.mIceServers);
            mMaxIceRestart = other.MaxIceRestart;
            mDirectConnectionTimeout = other.mDirectConnectionTimeout;
        }
    }
}
