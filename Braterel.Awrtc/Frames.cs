using System;

namespace Braterel.Awrtc
{
    public enum FramePixelFormat
    {
        /// <summary>
        /// 4 bytes per pixel in the byte order R, G, B, A.
        /// </summary>
        ABGR,
        /// <summary>
        /// Planar Y, U, V with U and V at half width and height.
        /// </summary>
        I420
    }

    /// <summary>
    /// One video frame. Frames handed out by a call or network are disposed by the receiver.
    /// </summary>
    public interface IFrame : IDisposable
    {
        /// <summary>
        /// Pixel bytes, or null when the frame is not buffered (see IDirectMemoryFrame).
        /// </summary>
        byte[] Buffer { get; }
        bool Buffered { get; }
        FramePixelFormat Format { get; }
        int Width { get; }
        int Height { get; }
        bool IsTopRowFirst { get; }
        /// <summary>
        /// Clockwise rotation in degrees the frame needs to be shown upright.
        /// </summary>
        int Rotation { get; }
    }

    /// <summary>
    /// I420 frame kept in native memory until it is disposed.
    /// </summary>
    public interface IDirectMemoryFrame : IFrame
    {
        IntPtr GetIntPtrY();
        IntPtr GetIntPtrU();
        IntPtr GetIntPtrV();
        int GetSize();
        int GetYStride();
        int GetUStride();
        int GetVStride();
        void ToBufferI420p(IntPtr y, int yStride, IntPtr u, int uStride, IntPtr v, int vStride);
    }

    /// <summary>
    /// A frame in a managed byte array (ABGR: width * height * 4 bytes). The native layer may
    /// reuse one instance for the next frame, so copy the bytes to keep them.
    /// </summary>
    public class BufferedFrame : IFrame
    {
        private byte[] mBuffer;
        public byte[] Buffer { get { return mBuffer; } }
        public bool Buffered { get { return true; } }

        private FramePixelFormat mFormat;
        public FramePixelFormat Format { get { return mFormat; } }

        private int mWidth;
        public int Width { get { return mWidth; } }

        private int mHeight;
        public int Height { get { return mHeight; } }

        private bool mIsTopRowFirst;
        public bool IsTopRowFirst { get { return mIsTopRowFirst; } }

        private int mRotation;
        public int Rotation
        {
            get { return mRotation; }
            set { mRotation = value; }
        }

        public BufferedFrame(byte[] buffer, int width, int height, FramePixelFormat format, int rotation, bool isTopRowFirst)
        {
            mBuffer = buffer;
            mWidth = width;
            mHeight = height;
            mFormat = format;
            mRotation = rotation;
            mIsTopRowFirst = isTopRowFirst;
        }

        /// <summary>
        /// Nothing to free: the bytes are managed.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Received audio: 16-bit samples, channels interleaved, NumberOfFrames samples per channel.
    /// </summary>
    public class AudioFrames
    {
        private short[] mBuffer;
        public short[] Buffer { get { return mBuffer; } }

        private int mSampleRate;
        public int SampleRate { get { return mSampleRate; } }

        private int mNumberOfChannels;
        public int NumberOfChannels { get { return mNumberOfChannels; } }

        private int mNumberOfFrames;
        public int NumberOfFrames { get { return mNumberOfFrames; } }

        public AudioFrames(short[] buffer, int sampleRate, int numberOfChannels, int numberOfFrames)
        {
            mBuffer = buffer;
            mSampleRate = sampleRate;
            mNumberOfChannels = numberOfChannels;
            mNumberOfFrames = numberOfFrames;
        }
    }
}
