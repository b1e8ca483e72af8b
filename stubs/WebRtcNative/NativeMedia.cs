// Stands in for the native WebRTC library's media side: the video input for custom frames, the
// stand-in camera and microphone, local and remote polling streams, and pixel conversions.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebRtcNative
{
    /// <summary>One video frame, immutable, as R,G,B,A bytes with the top row first.</summary>
    internal sealed class NFrame
    {
        public readonly int Width, Height, Rotation;
        public readonly byte[] Rgba;
        public NFrame(int width, int height, int rotation, byte[] rgba) { Width = width; Height = height; Rotation = rotation; Rgba = rgba; }
    }

    internal static unsafe class Pixels
    {
        public const int BGR24 = 1, ABGR = 2, ARGB = 3;
        /// <summary>For each format, the RGBA component stored at each byte of a pixel.</summary>
        private static readonly int[][] sOrder = { null, new[] { 2, 1, 0 }, new[] { 0, 1, 2, 3 }, new[] { 2, 1, 0, 3 } };

        public static int Bpp(int format) { return format == BGR24 ? 3 : 4; }
        public static bool Known(int format) { return format >= BGR24 && format <= ARGB; }

        /// <summary>Null when the format is unknown or the data is too short.</summary>
        public static byte[] ToRgba(IntPtr data, int length, int width, int height, int format, bool firstRowIsBottom)
        {
            if (!Known(format) || data == IntPtr.Zero || width <= 0 || height <= 0 || length < width * height * Bpp(format)) return null;
            int[] order = sOrder[format];
            int bpp = order.Length;
            byte[] rgba = new byte[width * height * 4];
            byte* src = (byte*)data;
            for (int row = 0; row < height; row++)
            {
                byte* s = src + (firstRowIsBottom ? height - 1 - row : row) * width * bpp;
                int d = row * width * 4;
                for (int x = 0; x < width; x++, s += bpp, d += 4)
                {
                    rgba[d + 3] = 255;
                    for (int k = 0; k < bpp; k++) rgba[d + order[k]] = s[k];
                }
            }
            return rgba;
        }

        /// <summary>Writes the frame in format; returns the bytes written, 0 if it does not fit.</summary>
        public static uint FromRgba(NFrame frame, int format, IntPtr buffer, uint length)
        {
            if (frame == null || !Known(format) || buffer == IntPtr.Zero) return 0;
            int[] order = sOrder[format];
            int pixels = frame.Width * frame.Height, bpp = order.Length;
            if (length < (uint)(pixels * bpp)) return 0;
            if (format == ABGR)
            {
                Marshal.Copy(frame.Rgba, 0, buffer, pixels * 4);
                return (uint)(pixels * 4);
            }
            byte* dst = (byte*)buffer;
            fixed (byte* src = frame.Rgba)
            {
                for (int p = 0; p < pixels; p++, dst += bpp)
                    for (int k = 0; k < bpp; k++) dst[k] = src[p * 4 + order[k]];
            }
            return (uint)(pixels * bpp);
        }
    }

    /// <summary>The frame converted to I420 (BT.601, limited range) in unmanaged memory until Free.</summary>
    internal sealed unsafe class NLazyFrame
    {
        public readonly int Width, Height, Rotation, ChromaWidth, ChromaHeight, Size;
        public IntPtr Y, U, V;

        public NLazyFrame(NFrame f)
        {
            Width = f.Width; Height = f.Height; Rotation = f.Rotation;
            ChromaWidth = (Width + 1) / 2; ChromaHeight = (Height + 1) / 2;
            Size = Width * Height + 2 * ChromaWidth * ChromaHeight;
            Y = Marshal.AllocHGlobal(Size);
            U = Y + Width * Height;
            V = U + ChromaWidth * ChromaHeight;
            byte* y = (byte*)Y, u = (byte*)U, v = (byte*)V;
            byte[] rgba = f.Rgba;
            for (int p = 0; p < Width * Height; p++)
                y[p] = (byte)(((66 * rgba[p * 4] + 129 * rgba[p * 4 + 1] + 25 * rgba[p * 4 + 2] + 128) >> 8) + 16);
            for (int cy = 0; cy < ChromaHeight; cy++)
            {
                for (int cx = 0; cx < ChromaWidth; cx++)
                {
                    int r = 0, g = 0, b = 0, n = 0;
                    for (int py = cy * 2; py < Math.Min(cy * 2 + 2, Height); py++)
                        for (int px = cx * 2; px < Math.Min(cx * 2 + 2, Width); px++, n++)
                        {
                            int i = (py * Width + px) * 4;
                            r += rgba[i]; g += rgba[i + 1]; b += rgba[i + 2];
                        }
                    r /= n; g /= n; b /= n;
                    u[cy * ChromaWidth + cx] = (byte)(((-38 * r - 74 * g + 112 * b + 128) >> 8) + 128);
                    v[cy * ChromaWidth + cx] = (byte)(((112 * r - 94 * g - 18 * b + 128) >> 8) + 128);
                }
            }
        }

        public void CopyTo(IntPtr y, int yStride, IntPtr u, int uStride, IntPtr v, int vStride)
        {
            CopyPlane(Y, Width, Height, y, yStride);
            CopyPlane(U, ChromaWidth, ChromaHeight, u, uStride);
            CopyPlane(V, ChromaWidth, ChromaHeight, v, vStride);
        }

        private static void CopyPlane(IntPtr src, int width, int height, IntPtr dst, int stride)
        {
            for (int row = 0; row < height; row++)
                Buffer.MemoryCopy((byte*)src + row * width, (byte*)dst + row * stride, width, width);
        }

        public void Free()
        {
            lock (this)
            {
                if (Y != IntPtr.Zero) Marshal.FreeHGlobal(Y);
                Y = U = V = IntPtr.Zero;
            }
        }
    }

    /// <summary>Devices that take frames pushed by the application.</summary>
    internal sealed class NVideoInput
    {
        private readonly Dictionary<string, NFrame> mDevices = new Dictionary<string, NFrame>();

        public void AddDevice(string name, int width, int height, int fps)
        {
            lock (mDevices) mDevices[name] = null;
            Lib.Log(Lib.Info, "video input device added: " + name + " " + width + "x" + height + " at " + fps + " fps");
        }

        public void RemoveDevice(string name)
        {
            lock (mDevices) mDevices.Remove(name);
            Lib.Log(Lib.Info, "video input device removed: " + name);
        }

        public bool UpdateFrame(string name, IntPtr data, int length, int width, int height, int format, int rotation, bool firstRowIsBottom)
        {
            byte[] rgba = Pixels.ToRgba(data, length, width, height, format, firstRowIsBottom);
            lock (mDevices)
            {
                if (rgba == null || name == null || !mDevices.ContainsKey(name)) return false;
                mDevices[name] = new NFrame(width, height, rotation, rgba);
                return true;
            }
        }

        public bool Has(string name) { lock (mDevices) return mDevices.ContainsKey(name); }
        public List<string> Names() { lock (mDevices) return new List<string>(mDevices.Keys); }
        public NFrame Latest(string name) { lock (mDevices) return mDevices.TryGetValue(name, out NFrame f) ? f : null; }
    }

    /// <summary>
    /// A local stream (frames from the stand-in camera or a video input device, audio from the
    /// stand-in microphone, which peers pull) or a remote stream (fed by a peer's link).
    /// </summary>
    internal sealed class NStream
    {
        public const int SampleRate = 48000, SamplesPer10Ms = 480;
        private readonly object mLock = new object();
        private readonly NFactory mFactory;
        private readonly string mDevice;
        private readonly bool mReturnFrames = true;
        private readonly int mFps;
        private readonly DateTime mStart = DateTime.UtcNow;
        private readonly byte[] mBlank;
        private readonly int mCameraWidth, mCameraHeight;
        private long mSlot = -1;
        private NFrame mCameraFrame, mReceived, mCurrent, mFreed;
        private readonly Queue<NAudioFrames> mAudio = new Queue<NAudioFrames>();

        public volatile bool Video, Audio, Muted;
        public double Volume = 1;

        private NStream() { }

        private NStream(NFactory factory, NMediaConfig config)
        {
            mFactory = factory;
            Video = config.video;
            Audio = config.audio;
            mReturnFrames = config.return_local_video;
            mDevice = config.videoDeviceName == "" || config.videoDeviceName == NFactory.Camera ? null : config.videoDeviceName;
            if (Video && mDevice == null)
            {
                mCameraWidth = config.idealWidth > 0 ? config.idealWidth : 640;
                mCameraHeight = config.idealHeight > 0 ? config.idealHeight : 480;
                mFps = config.idealFrameRate > 0 ? config.idealFrameRate : config.maxFrameRate > 0 ? config.maxFrameRate : 30;
                // The camera picture is all black and fully opaque: 640x480 unless an ideal size
                // is given. Every frame from Source shares this one array, so unlike a real
                // camera, no captured image ever appears.
                mBlank = new byte[mCameraWidth * mCameraHeight * 4];
                for (int i = 3; i < mBlank.Length; i += 4) mBlank[i] = 255;
            }
        }

        public static NStream Local(NFactory factory, NMediaConfig config) { return new NStream(factory, config); }
        public static NStream Remote() { return new NStream(); }

        /// <summary>The newest frame of the source: a camera frame per frame interval, the last
        /// frame pushed to the device, or the last frame received over a link.</summary>
        public NFrame Source()
        {
            lock (mLock)
            {
                if (mFactory == null) return mReceived;
                if (!Video) return null;
                if (mDevice != null) return mFactory.VideoInput.Latest(mDevice);
                long slot = (long)((DateTime.UtcNow - mStart).TotalSeconds * mFps);
                if (slot != mSlot)
                {
                    mSlot = slot;
                    mCameraFrame = new NFrame(mCameraWidth, mCameraHeight, 0, mBlank);
                }
                return mCameraFrame;
            }
        }

        public NFrame Current { get { lock (mLock) return mCurrent; } }

        public bool HasFrame()
        {
            NFrame source = mReturnFrames ? Source() : null;
            lock (mLock)
            {
                if (mCurrent == null && source != null && source != mFreed) mCurrent = source;
                return mCurrent != null;
            }
        }

        public void FreeCurrentImage()
        {
            lock (mLock)
            {
                if (mCurrent != null) mFreed = mCurrent;
                mCurrent = null;
            }
        }

        public void SetTracks(bool video, bool audio)
        {
            lock (mLock)
            {
                Video = video;
                Audio = audio;
                if (!video) mReceived = null;
            }
        }

        public void OnFrame(NFrame frame) { lock (mLock) mReceived = frame; }

        /// <summary>Keeps at most one second of received audio.</summary>
        public void OnAudio(short[] samples, int sampleRate, int channels)
        {
            lock (mLock)
            {
                mAudio.Enqueue(new NAudioFrames(samples, sampleRate, channels));
                while (mAudio.Count > 100) mAudio.Dequeue();
            }
        }

        /// <summary>The next received audio frame scaled by the volume, or null.</summary>
        public NAudioFrames DequeueAudio()
        {
            NAudioFrames frames;
            lock (mLock)
            {
                if (mAudio.Count == 0) return null;
                frames = mAudio.Dequeue();
            }
            short[] s = frames.Samples;
            // Volume is applied by scaling the queued samples in place and clamping them to the
            // 16-bit range. For example, a volume of 0.5 turns 20000 into 10000.
            for (int i = 0; i < s.Length; i++) s[i] = (short)Math.Clamp(s[i] * Volume, short.MinValue, short.MaxValue);
            return frames;
        }
    }
}
