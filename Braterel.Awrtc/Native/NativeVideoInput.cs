/*
 * Wraps the native VideoInput so application code can register named video devices and push frames
 * into them, from managed byte arrays or from unmanaged pointers. After Dispose sets the wrapped
 * input to null, every method returns early, and frame updates return false. Overloads without an
 * image format use the fixed 24-bit BGR format that InputFormat reports.
 */
using System;
using WebRtcCSharp;

namespace Braterel.Awrtc.Native
{
    public class NativeVideoInput : IVideoInput
    {
        /// <summary>
        /// This is the native input every call is forwarded to. Dispose sets it to null.
        /// </summary>
        private VideoInput mVideoInput;
        private readonly WebRtcCSharp.ImageFormat defaultInternalFormat = WebRtcCSharp.ImageFormat.BPP_24_BGR;
        /// <summary>
        /// The public format mirrors defaultInternalFormat, so the two must be changed together.
        /// </summary>
        private readonly VideoInputFormat defaultPublicFormat = VideoInputFormat.BPP_24_BGR;
        public VideoInputFormat InputFormat
        {
            get { return defaultPublicFormat; }
        }
        /// <summary>
        /// NativeAwrtcFactory.VideoInput creates this lazily from the native factory's video input,
        /// and only once that factory is initialized.
        /// </summary>
        internal NativeVideoInput(VideoInput videoInput)
        {
            this.mVideoInput = videoInput;
        }
        public void AddDevice(string name, int width, int height, int fps)
        {
            if (mVideoInput == null)
                return;

            mVideoInput.AddDevice(name, width, height, fps);
        }
        public void RemoveDevice(string name)
        {
            if (mVideoInput == null)
                return;

            mVideoInput.RemoveDevice(name);
        }
        /// <summary>
        /// The frame size passed on is the full array length, so the array must hold exactly one
        /// frame. For example, 640x480 in 24-bit BGR is 921600 bytes.
        /// </summary>
        public bool UpdateFrame(string name, byte[] dataPtr, int width, int height, WebRtcCSharp.ImageFormat type, int rotation, bool firstRowIsBottom)
        {
            if (mVideoInput == null)
                return false;
            return mVideoInput.UpdateFrame(name, dataPtr, dataPtr.Length, width, height, type, rotation, firstRowIsBottom);
        }
        /// <summary>
        /// Unmanaged memory carries no length, so the caller supplies it, and the call goes to
        /// UpdateFrame2 instead of UpdateFrame.
        /// </summary>
        public bool UpdateFrame(string name, IntPtr dataPtr, int length, int width, int height, WebRtcCSharp.ImageFormat type, int rotation, bool firstRowIsBottom)
        {
            if (mVideoInput == null)
                return false;
            return mVideoInput.UpdateFrame2(name, dataPtr, length, width, height, type, rotation, firstRowIsBottom);
        }
        public bool UpdateFrame(string name, byte[] dataBuffer, int width, int height, int rotation, bool firstRowIsBottom)
        {
            if (mVideoInput == null)
                return false;
            return mVideoInput.UpdateFrame(name, dataBuffer, dataBuffer.Length, width, height, defaultInternalFormat, rotation, firstRowIsBottom);
        }
        public bool UpdateFrame(string name, IntPtr dataPtr, int length, int width, int height, int rotation, bool firstRowIsBottom)
        {
            if (mVideoInput == null)
                return false;
            return mVideoInput.UpdateFrame2(name, dataPtr, length, width, height, defaultInternalFormat, rotation, firstRowIsBottom);
        }

        /// <summary>
        /// The factory calls this from its own Dispose. Calling it again does nothing, because the
        /// field is already null.
        /// </summary>
        internal void Dispose()
        {
            if (mVideoInput != null)
            {
                mVideoInput.Dispose();
                mVideoInput = null;
            }
        }
    }
}
