using System;

namespace Braterel.Awrtc
{
    /// <summary>
    /// Pixel layout of frames pushed through IVideoInput.UpdateFrame.
    /// </summary>
    public enum VideoInputFormat
    {
        /// <summary>
        /// 3 bytes per pixel in the byte order B, G, R.
        /// </summary>
        BPP_24_BGR
    }

    /// <summary>
    /// Custom video source: a device added here is listed with the video devices and can be
    /// chosen by MediaConfig.VideoDeviceName; the frames pushed with UpdateFrame are its video.
    /// </summary>
    public interface IVideoInput
    {
        /// <summary>
        /// Layout expected by the UpdateFrame overloads without a format.
        /// </summary>
        VideoInputFormat InputFormat { get; }
        void AddDevice(string name, int width, int height, int fps);
        void RemoveDevice(string name);
        bool UpdateFrame(string name, byte[] dataBuffer, int width, int height, int rotation, bool firstRowIsBottom);
        bool UpdateFrame(string name, IntPtr dataPtr, int length, int width, int height, int rotation, bool firstRowIsBottom);
    }

    /// <summary>
    /// An audio or video device: display name and the id to select it by.
    /// </summary>
    public class MediaDevice
    {
        private string mName;
        public string Name { get { return mName; } }

        private string mId;
        public string Id { get { return mId; } }

        public MediaDevice(string name, string id)
        {
            mName = name;
            mId = id;
        }

        public override string ToString()
        {
            return mName + " (" + mId + ")";
        }
    }
}
