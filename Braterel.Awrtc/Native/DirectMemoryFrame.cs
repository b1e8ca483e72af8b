using System;
using WebRtcCSharp;
using Braterel.Awrtc;


namespace Braterel.Awrtc.Native
{
    /// <summary>
    /// Wrapper around native memory that avoids copying of the buffer & freezes the memory on the native side until
    /// the AppUpdate call is guaranteed to be done.
    /// 
    /// This is mostly a dummy implementation so that the native version of this framework can be used as a
    /// drop in replacement for the Unity and Managed implementations.
    /// 
    /// Those implementations will always trigger a buffer copy that is then wrapped into an IFrame instance. This
    /// implementation allows access to the native memory without this buffer copy. Though the memory can not be copied
    /// it can be 'frozen' so its valued is guaranteed to remain valid until it is disposed.
    /// 
    /// On the native side this will keep the PollingMediaStreamImages alive until this frame is destroyed.
    /// </summary>
    public class DirectMemoryFrame : IFrame, IDirectMemoryFrame
    {   
        /// <summary>
        /// Width, height and rotation are read once in the constructor. These properties keep
        /// returning them after Dispose, while the pointer accessors throw.
        /// </summary>
        private int mHeight;
        private int mWidth;
        private int mRotation;
        private bool mIsDisposed = false;
        private IPollingMediaStream mParent;
        private LazyFrame mFrame;


        // MUST be in top row first format.
        public byte[] Buffer { get { return null; } }
        /// <summary>
        /// Buffered is false and Buffer is null, so pixel data is only reachable through the IntPtr
        /// and stride methods below or through ToBufferI420p.
        /// </summary>
        public bool Buffered { get { return false; } }
        public FramePixelFormat Format { get { return FramePixelFormat.I420; } }
        public int Height { get { return mHeight; } }
        public int Width { get { return mWidth; } }
        public bool IsTopRowFirst { get { return true; } }
        public int Rotation { get { return mRotation; } }

        /// <summary>
        /// Native frame wrapper. Null after the frame was disposed.
        /// </summary>
        public LazyFrame InternalFrame { get { return mFrame; } }



        /// <summary>
        /// Internal constructor. Will be called by the native peer/stream implementation.
        /// After this constructor is called the returned frame must be disposed to avoid
        /// memory leaks.
        /// </summary>
        /// <param name="parent">Native media stream that was used to create this frame.</param>
        /// <param name="frame">Native frame wrapper.</param>
        internal DirectMemoryFrame(IPollingMediaStream parent, LazyFrame frame)
        {
            //store native references to avoid being garbage collected
            mParent = parent;
            mFrame = frame;

            //cache frequently accessed values
            mWidth = mFrame.GetWidth();
            mHeight = mFrame.GetHeight();
            mRotation = mFrame.GetRotation();
        }

        /// <summary>
        /// Every native accessor calls this first. A use after Dispose fails with
        /// ObjectDisposedException instead of reaching the cleared mFrame.
        /// </summary>
        private void CheckFrameState()
        {
            if(mIsDisposed)
            {
                throw new ObjectDisposedException("DirectMemoryFrame has already been disposed.");
            }
        }

        #region i420 native methods

        public IntPtr GetIntPtrY()
        {
            CheckFrameState();
            return mFrame.GetI420Y();
        }

        public IntPtr GetIntPtrU()
        {
            CheckFrameState();
            return mFrame.GetI420U();
        }

        public IntPtr GetIntPtrV()
        {
            CheckFrameState();
            return mFrame.GetI420V();
        }

        public int GetSize()
        {
            CheckFrameState();
            return (int)mFrame.GetI420Size();
        }

        public int GetYStride()
        {
            CheckFrameState();
            return mFrame.GetI420YStride();
        }

        public int GetUStride()
        {
            CheckFrameState();
            return mFrame.GetI420UStride();
        }

        public int GetVStride()
        {
            CheckFrameState();
            return mFrame.GetI420VStride();
        }

        public void ToBufferI420p(IntPtr y, int yStride, IntPtr u, int uStride, IntPtr v, int vStride)
        {
            CheckFrameState();
            mFrame.ToBufferI420p(y, yStride, u, uStride, v, vStride);
        }

        #endregion i420 native methods

        /// <summary>
        /// Safe to call twice, because both fields are nulled after release. The frame wrapper is
        /// released before the parent stream is told it may reuse the current image.
        /// </summary>
        public void Dispose()
        {
            mIsDisposed = true;
            if (mFrame != null)
            {
                mFrame.Dispose();
                mFrame = null;
            }
            if (mParent != null)
            {
                // Unfreezes the current image on the native side. A frame that is never disposed
                // keeps that image held.
                mParent.FreeCurrentImage();
                mParent = null;
            }
        }
    }
}
