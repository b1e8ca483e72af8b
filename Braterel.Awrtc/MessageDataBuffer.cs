using System;
using System.Text;

namespace Braterel.Awrtc
{
    /// <summary>
    /// The bytes of one message: ContentLength bytes of Buffer starting at Offset. Dispose when
    /// done; the buffer must not be read afterwards.
    /// </summary>
    public interface MessageDataBuffer : IDisposable
    {
        byte[] Buffer { get; }
        int Offset { get; }
        int ContentLength { get; }
        /// <summary>
        /// A new array holding only the content.
        /// </summary>
        byte[] Copy();
        /// <summary>
        /// The content read as UTF-16 little-endian text.
        /// </summary>
        string AsStringUnicode();
    }

    /// <summary>
    /// MessageDataBuffer over a managed array.
    /// </summary>
    public class ByteArrayBuffer : MessageDataBuffer
    {
        private byte[] mBuffer;
        private int mContentLength;

        public byte[] Buffer { get { return mBuffer; } }
        /// <summary>
        /// Always 0: the content starts the array.
        /// </summary>
        public int Offset { get { return 0; } }

        /// <summary>
        /// Set by the writer after filling Buffer from Offset on.
        /// </summary>
        public int ContentLength
        {
            get { return mContentLength; }
            set
            {
                if (value < 0 || value > mBuffer.Length)
                    throw new ArgumentOutOfRangeException("value", "ContentLength exceeds the buffer");
                mContentLength = value;
            }
        }

        /// <summary>
        /// Copies length bytes of data from offset on, so the caller may reuse its array.
        /// </summary>
        public ByteArrayBuffer(byte[] data, int offset, int length)
        {
            mBuffer = new byte[length];
            Array.Copy(data, offset, mBuffer, 0, length);
            mContentLength = length;
        }

        private ByteArrayBuffer(int size)
        {
            mBuffer = new byte[size];
        }

        /// <summary>
        /// An empty buffer (ContentLength 0) of at least size bytes. Buffers are not pooled: every
        /// call allocates, whatever pooled says.
        /// </summary>
        public static ByteArrayBuffer Get(int size, bool pooled)
        {
            return new ByteArrayBuffer(size);
        }

        public byte[] Copy()
        {
            byte[] result = new byte[mContentLength];
            Array.Copy(mBuffer, 0, result, 0, mContentLength);
            return result;
        }

        public string AsStringUnicode()
        {
            return Encoding.Unicode.GetString(mBuffer, 0, mContentLength);
        }

        public void Dispose()
        {
            mBuffer = null;
            mContentLength = 0;
        }
    }
}
