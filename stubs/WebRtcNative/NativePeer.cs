// Stands in for the native WebRTC library's polling peer. Instead of ICE, DTLS and SCTP/RTP, two
// peers meet over one loopback TCP link: CreateOffer listens on 127.0.0.1 port 0 and sends the
// address as a "typ host" candidate, and the answering side connects to it. The link carries the
// data channel messages and the local stream's tracks, video frames (deflated) and audio frames. Its I/O runs
// on background threads that feed queues which the polling calls drain.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace WebRtcNative
{
    internal sealed class NPeer
    {
        // PollingPeer.ConnectionState values
        public const int Initialized = 1, Connecting = 2, Connected = 3, Disconnected = 5, Destroyed = 7, Failed = 8;
        private static readonly string[] sStateNames = { "Invalid", "Initialized", "Connecting", "Connected", "Disconnecting", "Disconnected", "Destroying", "Destroyed", "Failed" };
        // link packet types: header is type (1 byte) and payload length (4 bytes)
        private const byte PTracks = 1, PData = 2, PVideo = 3, PAudio = 4;

        public readonly SyncQueue<string> Signaling = new SyncQueue<string>(), Errors = new SyncQueue<string>(), Stats = new SyncQueue<string>();
        public readonly SyncQueue<KeyValuePair<int, byte[]>> Received = new SyncQueue<KeyValuePair<int, byte[]>>();

        private readonly object mLock = new object();
        private readonly string mLogPrefix;
        private readonly List<string> mLabels = new List<string>();
        private readonly List<bool> mReliable = new List<bool>();
        private readonly List<int> mBuffered = new List<int>();
        private readonly Queue<KeyValuePair<int, byte[]>> mOut = new Queue<KeyValuePair<int, byte[]>>();
        private int mState = Initialized, mLoggedState = Initialized;
        private bool mClosed, mTracksDirty;
        private TcpListener mListener;
        private TcpClient mLink;
        private NStream mLocal, mRemote;
        private long mBytesSent, mBytesReceived, mMessagesSent, mMessagesReceived, mFramesSent, mFramesReceived;

        public NPeer(string name)
        {
            mLogPrefix = "peer " + name + ": ";
            Lib.Log(Lib.Info, mLogPrefix + "created");
        }

        public int State { get { lock (mLock) return mState; } }
        public NStream RemoteStream { get { lock (mLock) return mRemote; } }

        /// <summary>Logs state changes on the polling thread.</summary>
        public void Update()
        {
            int state = State;
            if (state == mLoggedState) return;
            Lib.Log(state == Failed ? Lib.Warning : Lib.Info, mLogPrefix + sStateNames[mLoggedState] + " -> " + sStateNames[state]);
            mLoggedState = state;
        }

        /// <summary>Wakes the link writer so queued messages go out now.</summary>
        public void Flush() { lock (mLock) Monitor.PulseAll(mLock); }

        public void CreateDataChannel(string label, bool reliable)
        {
            lock (mLock) { mLabels.Add(label); mReliable.Add(reliable); mBuffered.Add(0); }
        }

        public void CreateOffer()
        {
            string offer, candidate;
            lock (mLock)
            {
                if (mClosed) return;
                StopLink();
                mListener = new TcpListener(IPAddress.Loopback, 0);
                mListener.Start();
                IPEndPoint ep = (IPEndPoint)mListener.LocalEndpoint;
                // The offer is JSON with the channel labels, reliability flags and track flags,
                // and holds no SDP as a WebRTC session description does. Only another peer of this
                // kind can read it.
                offer = JsonSerializer.Serialize(new { type = "offer", channels = mLabels, reliable = mReliable, video = mLocal != null && mLocal.Video, audio = mLocal != null && mLocal.Audio });
                candidate = JsonSerializer.Serialize(new { candidate = "candidate:1 1 tcp 2122260223 " + ep.Address + " " + ep.Port + " typ host", sdpMid = "0", sdpMLineIndex = 0 });
                Signaling.Add(offer);
                Signaling.Add(candidate);
                TcpListener listener = mListener;
                Start(() => Accept(listener));
            }
            Lib.Log(Lib.Info, mLogPrefix + "offer " + offer + " and candidate " + candidate);
        }

        public void AddSignalingMessage(string msg)
        {
            JsonElement root;
            try { using (JsonDocument doc = JsonDocument.Parse(msg)) root = doc.RootElement.Clone(); }
            catch (JsonException) { root = default(JsonElement); }
            if (root.ValueKind != JsonValueKind.Object)
            {
                Errors.Add("Unknown signaling message: " + msg);
                Lib.Log(Lib.Error, mLogPrefix + "unknown signaling message " + msg);
                return;
            }
            if (root.TryGetProperty("candidate", out JsonElement cand))
            {
                string[] parts = cand.GetString().Split(' ');
                int typ = Array.IndexOf(parts, "typ");
                Lib.Log(Lib.Info, mLogPrefix + "connecting to candidate " + cand.GetString());
                // Only the two fields before "typ" are read, as address and port. The foundation,
                // priority and transport text are ignored, and no ICE connectivity check runs
                // before the TCP connect.
                if (typ >= 2 && IPAddress.TryParse(parts[typ - 2], out IPAddress address) && int.TryParse(parts[typ - 1], out int port))
                    Start(() => Connect(address, port));
                else
                    Errors.Add("Unusable candidate: " + msg);
                return;
            }
            string type = root.TryGetProperty("type", out JsonElement t) ? t.GetString() : "";
            lock (mLock)
            {
                if (mClosed) return;
                // Every message that is not a candidate must carry "video" and "audio" booleans,
                // and an offer must also carry "channels" and "reliable". A WebRTC offer or answer
                // made of SDP lacks these properties, so GetProperty throws.
                SetRemoteTracks(root.GetProperty("video").GetBoolean(), root.GetProperty("audio").GetBoolean());
                if (type == "offer")
                {
                    StopLink();
                    mLabels.Clear(); mReliable.Clear(); mBuffered.Clear();
                    foreach (JsonElement label in root.GetProperty("channels").EnumerateArray()) { mLabels.Add(label.GetString()); mBuffered.Add(0); }
                    foreach (JsonElement reliable in root.GetProperty("reliable").EnumerateArray()) mReliable.Add(reliable.GetBoolean());
                    Signaling.Add(JsonSerializer.Serialize(new { type = "answer", video = mLocal != null && mLocal.Video, audio = mLocal != null && mLocal.Audio }));
                    mState = Connecting;
                }
                else if (mState != Connected) mState = Connecting;   // the link may already be up
            }
            Lib.Log(Lib.Info, mLogPrefix + (type == "offer" ? "got offer, sent answer" : "got " + type));
        }

        public int CountOpenedDataChannels() { lock (mLock) return mState == Connected ? mLabels.Count : 0; }
        public string GetLabel(int index) { lock (mLock) return index >= 0 && index < mLabels.Count ? mLabels[index] : ""; }

        /// <summary>
        /// The reliable flag is never consulted. Every message goes over the one ordered TCP link,
        /// so unlike unreliable WebRTC data channels, nothing is dropped or reordered.
        /// </summary>
        public bool Send(int index, byte[] data, int offset, int length)
        {
            lock (mLock)
            {
                if (mState != Connected || index < 0 || index >= mLabels.Count) return false;
                byte[] payload = new byte[length + 1];
                payload[0] = (byte)index;
                Array.Copy(data, offset, payload, 1, length);
                mOut.Enqueue(new KeyValuePair<int, byte[]>(index, payload));
                // The buffered amount grows by the payload size and shrinks once the writer has
                // put the packet on the socket. For example, a 100-byte message adds 100, its
                // packet is 106 bytes (5 header bytes plus the index byte), and 106 - 6 removes
                // the 100 again.
                mBuffered[index] += length;
                Monitor.PulseAll(mLock);
                return true;
            }
        }

        public int GetBufferedAmount(int index) { lock (mLock) return index >= 0 && index < mBuffered.Count ? mBuffered[index] : 0; }

        public bool DequeueMessage(ref int index, NMessageBuffer buffer)
        {
            if (Received.Count == 0) return false;
            KeyValuePair<int, byte[]> msg = Received.Take();
            index = msg.Key;
            buffer.Set(msg.Value);
            return true;
        }

        /// <summary>A new local stream reaches the other side over the running link, so no
        /// renegotiation is ever needed.</summary>
        public bool DequeueNegotiationNeeded() { return false; }

        public void SetLocalStream(NStream stream)
        {
            lock (mLock) { mLocal = stream; mTracksDirty = true; Monitor.PulseAll(mLock); }
            Lib.Log(Lib.Info, mLogPrefix + "local stream " + (stream == null ? "removed" : "set, video " + stream.Video + ", audio " + stream.Audio));
        }

        /// <summary>
        /// Stats are one JSON object holding this peer's own counters, not the WebRTC stats report
        /// with its typed entries per transport, track and channel.
        /// </summary>
        public void RequestStats()
        {
            lock (mLock)
            {
                Stats.Add(JsonSerializer.Serialize(new
                {
                    type = "transport", state = sStateNames[mState], channels = mLabels.Count,
                    bytesSent = mBytesSent, bytesReceived = mBytesReceived, messagesSent = mMessagesSent,
                    messagesReceived = mMessagesReceived, framesSent = mFramesSent, framesReceived = mFramesReceived
                }));
            }
        }

        /// <summary>Closes the link (the other side sees Disconnected) after the queued messages.</summary>
        public void RestartIce()
        {
            lock (mLock) { StopLink(); if (!mClosed) mState = Connecting; }
            Lib.Log(Lib.Info, mLogPrefix + "ice restart");
        }

        public void Close()
        {
            lock (mLock)
            {
                if (mClosed) return;
                mClosed = true;
                StopLink();
                mState = Disconnected;
            }
            Lib.Log(Lib.Info, mLogPrefix + "closed");
        }

        public void Cleanup()
        {
            Close();
            lock (mLock) { mLocal = null; mState = Destroyed; }
        }

        // ---- link, called with mLock held unless named otherwise

        private static void Start(ThreadStart work) { new Thread(work) { IsBackground = true, Name = "WebRtcNative stand-in" }.Start(); }

        private void StopLink()
        {
            mListener?.Stop();
            mListener = null;
            mLink = null;   // the writer sees this, sends what is queued and closes the socket
            Monitor.PulseAll(mLock);
        }

        private void SetRemoteTracks(bool video, bool audio)
        {
            if (mRemote == null && (video || audio)) mRemote = NStream.Remote();
            mRemote?.SetTracks(video, audio);
        }

        private void Accept(TcpListener listener)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
            lock (mLock)
            {
                if (mListener != listener) { client.Close(); return; }
                listener.Stop();
                mListener = null;
                StartLink(client);
            }
        }

        private void Connect(IPAddress address, int port)
        {
            TcpClient client = new TcpClient();
            try { client.Connect(address, port); }
            catch (SocketException)
            {
                client.Dispose();
                lock (mLock) if (!mClosed && mState != Connected) mState = Failed;
                return;
            }
            lock (mLock)
            {
                if (mClosed) { client.Close(); return; }
                StartLink(client);
            }
        }

        /// <summary>Connected once the other side's first tracks packet arrives on this link.</summary>
        private void StartLink(TcpClient client)
        {
            StopLink();
            client.NoDelay = true;
            mLink = client;
            mTracksDirty = true;
            Start(() => Read(client));
            Start(() => Write(client));
        }

        private static byte[] Packet(byte type, int length)
        {
            byte[] p = new byte[5 + length];
            p[0] = type;
            BitConverter.TryWriteBytes(new Span<byte>(p, 1, 4), length);
            return p;
        }

        /// <summary>Link writer thread: tracks, queued messages, new video frames and 10 ms audio frames.</summary>
        private void Write(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            NFrame lastFrame = null;
            byte[] deflatedRgba = null, deflated = null;
            DateTime audioDue = DateTime.UtcNow;
            try
            {
                while (true)
                {
                    List<KeyValuePair<int, byte[]>> packets = new List<KeyValuePair<int, byte[]>>();
                    NStream local;
                    bool closing;
                    lock (mLock)
                    {
                        if (mLink == client && mOut.Count == 0 && !mTracksDirty) Monitor.Wait(mLock, 10);
                        closing = mLink != client;
                        if (mTracksDirty && !closing)
                        {
                            byte[] p = Packet(PTracks, 2);
                            p[5] = (byte)(mLocal != null && mLocal.Video ? 1 : 0);
                            p[6] = (byte)(mLocal != null && mLocal.Audio ? 1 : 0);
                            packets.Add(new KeyValuePair<int, byte[]>(-1, p));
                            mTracksDirty = false;
                        }
                        while (mOut.Count > 0)
                        {
                            byte[] payload = mOut.Dequeue().Value;
                            byte[] p = Packet(PData, payload.Length);
                            payload.CopyTo(p, 5);
                            packets.Add(new KeyValuePair<int, byte[]>(payload[0], p));
                        }
                        local = closing ? null : mLocal;
                    }
                    NFrame frame = local?.Source();
                    if (frame != null && frame != lastFrame)
                    {
                        lastFrame = frame;
                        if (frame.Rgba != deflatedRgba)
                        {
                            MemoryStream ms = new MemoryStream();
                            using (DeflateStream z = new DeflateStream(ms, CompressionLevel.Fastest)) z.Write(frame.Rgba, 0, frame.Rgba.Length);
                            deflated = ms.ToArray();
                            deflatedRgba = frame.Rgba;
                        }
                        // Video goes as deflated raw RGBA plus width, height and rotation, not
                        // through a video codec. A packet is sent only when Source returns a
                        // different frame object, and the deflated bytes are reused while the
                        // pixel array is the same one.
                        byte[] p = Packet(PVideo, 12 + deflated.Length);
                        BitConverter.TryWriteBytes(new Span<byte>(p, 5, 4), frame.Width);
                        BitConverter.TryWriteBytes(new Span<byte>(p, 9, 4), frame.Height);
                        BitConverter.TryWriteBytes(new Span<byte>(p, 13, 4), frame.Rotation);
                        deflated.CopyTo(p, 17);
                        packets.Add(new KeyValuePair<int, byte[]>(-1, p));
                    }
                    DateTime now = DateTime.UtcNow;
                    // If the writer falls more than a second behind, the missed slots are skipped
                    // rather than sent in a burst. Otherwise each elapsed 10 ms slot gives one
                    // silent packet, so about 35 ms since the last pass gives three or four.
                    if (now - audioDue > TimeSpan.FromSeconds(1)) audioDue = now;
                    for (; audioDue <= now; audioDue = audioDue.AddMilliseconds(10))
                    {
                        if (local == null || !local.Audio || local.Muted) continue;
                        // stand-in microphone: 10 ms of 16 bit mono silence at 48 kHz
                        byte[] p = Packet(PAudio, 4 + NStream.SamplesPer10Ms * 2);
                        BitConverter.TryWriteBytes(new Span<byte>(p, 5, 4), NStream.SampleRate);
                        packets.Add(new KeyValuePair<int, byte[]>(-1, p));
                    }
                    foreach (KeyValuePair<int, byte[]> p in packets)
                    {
                        stream.Write(p.Value, 0, p.Value.Length);
                        lock (mLock)
                        {
                            mBytesSent += p.Value.Length;
                            if (p.Value[0] == PVideo) mFramesSent++;
                            if (p.Key < 0) continue;
                            mMessagesSent++;
                            if (p.Key < mBuffered.Count) mBuffered[p.Key] = Math.Max(0, mBuffered[p.Key] - (p.Value.Length - 6));
                        }
                    }
                    if (closing) break;
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
            client.Close();
        }

        /// <summary>Link reader thread. The link closing while current makes the peer Disconnected.</summary>
        private void Read(TcpClient client)
        {
            try
            {
                Stream stream = client.GetStream();
                byte[] header = new byte[5], lastDeflated = null, lastRgba = null;
                while (true)
                {
                    stream.ReadExactly(header, 0, 5);
                    int length = BitConverter.ToInt32(header, 1);
                    if (length < 0 || length > 256 << 20) break;
                    byte[] p = new byte[length];
                    stream.ReadExactly(p, 0, length);
                    NFrame frame = null;
                    if (header[0] == PVideo)
                    {
                        // an unchanged picture arrives as the same deflated bytes and shares the pixels
                        int w = BitConverter.ToInt32(p, 0), h = BitConverter.ToInt32(p, 4);
                        if (lastDeflated == null || !p.AsSpan(12).SequenceEqual(lastDeflated))
                        {
                            lastDeflated = p.AsSpan(12).ToArray();
                            lastRgba = new byte[w * h * 4];
                            using (DeflateStream z = new DeflateStream(new MemoryStream(lastDeflated), CompressionMode.Decompress)) z.ReadExactly(lastRgba, 0, lastRgba.Length);
                        }
                        frame = new NFrame(w, h, BitConverter.ToInt32(p, 8), lastRgba);
                    }
                    lock (mLock)
                    {
                        if (mLink != client) break;
                        mBytesReceived += 5 + length;
                        if (header[0] == PTracks)
                        {
                            SetRemoteTracks(p[0] != 0, p[1] != 0);
                            // Connected comes from the other side's tracks packet alone, with no
                            // DTLS handshake or data channel open events as in WebRTC.
                            mState = Connected;
                        }
                        else if (header[0] == PData)
                        {
                            mMessagesReceived++;
                            Received.Add(new KeyValuePair<int, byte[]>(p[0], p.AsSpan(1).ToArray()));
                        }
                        else if (frame != null && mRemote != null)
                        {
                            mFramesReceived++;
                            mRemote.OnFrame(frame);
                        }
                        else if (header[0] == PAudio && mRemote != null)
                        {
                            // Received audio is always treated as mono.
                            short[] samples = new short[(length - 4) / 2];
                            Buffer.BlockCopy(p, 4, samples, 0, samples.Length * 2);
                            mRemote.OnAudio(samples, BitConverter.ToInt32(p, 0), 1);
                        }
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException || e is InvalidDataException) { }
            lock (mLock)
            {
                if (mLink == client)
                {
                    mLink = null;
                    // Losing the link sets Disconnected at once, and nothing tries to reconnect.
                    if (!mClosed) mState = Disconnected;
                    Monitor.PulseAll(mLock);
                }
            }
        }
    }
}
