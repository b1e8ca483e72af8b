// Stands in for the native WebRTC library's exported C entry points, which the SWIG-generated
// WebRtcCSharp classes call. Each entry point does in managed code what the native one would. A
// pointer is a GCHandle to a managed object: delete_X frees the handle its owning wrapper holds,
// and a pointer given to a non-owning wrapper is a weak handle that stays valid while the owner lives.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using WebRtcNative;

namespace WebRtcCSharp
{
    public static class WebRtcSwigPINVOKE
    {
        public static class SWIGPendingException
        {
            [ThreadStatic] private static Exception sPending;
            public static bool Pending { get { return sPending != null; } }
            public static Exception Retrieve() { Exception e = sPending; sPending = null; return e; }
            /// <summary>
            /// Setting a second exception before the first has been retrieved overwrites the first
            /// in this stub, whereas the class SWIG generates throws an ApplicationException that
            /// wraps the earlier pending exception.
            /// </summary>
            internal static void Set(Exception e) { sPending = e; }
        }

        private sealed class Borrowed
        {
            public IntPtr Ptr;
            ~Borrowed() { GCHandle.FromIntPtr(Ptr).Free(); }
        }
        private static readonly ConditionalWeakTable<object, Borrowed> sBorrowed = new ConditionalWeakTable<object, Borrowed>();

        private static IntPtr New(object o) { return o == null ? IntPtr.Zero : GCHandle.ToIntPtr(GCHandle.Alloc(o)); }
        private static IntPtr Borrow(object o)
        {
            if (o == null) return IntPtr.Zero;
            return sBorrowed.GetValue(o, k => new Borrowed { Ptr = GCHandle.ToIntPtr(GCHandle.Alloc(k, GCHandleType.Weak)) }).Ptr;
        }
        private static T Get<T>(HandleRef h) where T : class
        {
            T o = h.Handle == IntPtr.Zero ? null : GCHandle.FromIntPtr(h.Handle).Target as T;
            if (o == null) throw new NullReferenceException("Attempt to dereference a null or freed " + typeof(T).Name);
            return o;
        }
        private static T Opt<T>(HandleRef h) where T : class { return h.Handle == IntPtr.Zero ? null : Get<T>(h); }
        private static void Delete(HandleRef h) { if (h.Handle != IntPtr.Zero) GCHandle.FromIntPtr(h.Handle).Free(); }

        // module
        public static string SLOG_PREFIX_get() { return Lib.Prefix; }
        public static bool IsDebugBuild() { return false; }
        public static void SetLogCallback(IntPtr callback, int severity) { Lib.SetCallback(callback, severity); }
        public static void ResetLogCallback() { Lib.SetCallback(IntPtr.Zero, Lib.None); }
        public static void SetDebugLogLevel(int level) { Lib.DebugLevel = level; }
        public static string GetVersion() { return Lib.Version; }
        public static string GetWebRtcVersion() { return Lib.WebRtcVersion; }
        public static IntPtr Alloc(int size) { return New(new NMessageBuffer(size)); }
        public static void Copy(HandleRef buffer, byte[] data, uint len)
        {
            NMessageBuffer b = Get<NMessageBuffer>(buffer);
            if (data == null || len > b.Size || len > data.Length) SWIGPendingException.Set(new ArgumentOutOfRangeException("len"));
            else Array.Copy(b.Data, data, len);
        }
        public static void delete_MessageBuffer(HandleRef self) { Delete(self); }
        public static uint MessageBuffer_size(HandleRef self) { return (uint)Get<NMessageBuffer>(self).Size; }

        // plain data objects
        public static IntPtr new_PeerFactoryConfig() { return New(new NFactoryConfig()); }
        public static void delete_PeerFactoryConfig(HandleRef self) { Delete(self); }
        public static IntPtr new_PeerIdentity() { return New(new NPeerIdentity()); }
        public static void delete_PeerIdentity(HandleRef self) { Delete(self); }
        public static void PeerIdentity_groupId_set(HandleRef self, int value) { Get<NPeerIdentity>(self).groupId = value; }
        public static void PeerIdentity_peerId_set(HandleRef self, int value) { Get<NPeerIdentity>(self).peerId = value; }
        public static IntPtr new_PeerConfig() { return New(new NPeerConfig()); }
        public static void delete_PeerConfig(HandleRef self) { Delete(self); }
        public static IntPtr PeerConfig_servers_get(HandleRef self) { return Borrow(Get<NPeerConfig>(self).servers); }
        public static void PeerConfig_identity_set(HandleRef self, HandleRef value) { Get<NPeerConfig>(self).identity = Get<NPeerIdentity>(value).Clone(); }
        public static IntPtr new_IceServer() { return New(new NIceServer()); }
        public static void delete_IceServer(HandleRef self) { Delete(self); }
        public static IntPtr IceServer_urls_get(HandleRef self) { return Borrow(Get<NIceServer>(self).urls); }
        public static void IceServer_urls_set(HandleRef self, HandleRef value) { Get<NIceServer>(self).urls = new StrList(Get<StrList>(value)); }
        public static string IceServer_username_get(HandleRef self) { return Get<NIceServer>(self).username; }
        public static void IceServer_username_set(HandleRef self, string value) { Get<NIceServer>(self).username = value ?? ""; }
        public static string IceServer_password_get(HandleRef self) { return Get<NIceServer>(self).password; }
        public static void IceServer_password_set(HandleRef self, string value) { Get<NIceServer>(self).password = value ?? ""; }
        public static void delete_IceServers(HandleRef self) { Delete(self); }
        public static uint IceServers_size(HandleRef self) { return (uint)Get<ServerList>(self).Count; }
        public static void IceServers_Add(HandleRef self, HandleRef x) { Get<ServerList>(self).Add(Get<NIceServer>(x).Clone()); }
        public static IntPtr IceServers_getitem(HandleRef self, int index) { return New(Item(Get<ServerList>(self), index)); }
        public static void delete_StringVector(HandleRef self) { Delete(self); }
        public static uint StringVector_size(HandleRef self) { return (uint)Get<StrList>(self).Count; }
        public static void StringVector_Add(HandleRef self, string x) { Get<StrList>(self).Add(x); }
        public static string StringVector_getitem(HandleRef self, int index) { return Item(Get<StrList>(self), index); }
        public static void delete_MediaDeviceVector(HandleRef self) { Delete(self); }
        public static uint MediaDeviceVector_size(HandleRef self) { return (uint)Get<DeviceList>(self).Count; }
        public static IntPtr MediaDeviceVector_getitem(HandleRef self, int index) { return New(Item(Get<DeviceList>(self), index)); }
        public static void delete_MediaDevice(HandleRef self) { Delete(self); }
        public static string MediaDevice_name_get(HandleRef self) { return Get<NMediaDevice>(self).name; }
        public static string MediaDevice_id_get(HandleRef self) { return Get<NMediaDevice>(self).id; }

        private static T Item<T>(System.Collections.Generic.List<T> list, int index)
        {
            if (index >= 0 && index < list.Count) return list[index];
            SWIGPendingException.Set(new ArgumentOutOfRangeException("index"));
            return default(T);
        }

        public static IntPtr new_AudioOptions() { return New(new NAudioOptions()); }
        public static void delete_AudioOptions(HandleRef self) { Delete(self); }
        public static bool AudioOptions_echo_cancellation_get(HandleRef self) { return Get<NAudioOptions>(self).echo_cancellation; }
        public static void AudioOptions_echo_cancellation_set(HandleRef self, bool value) { Get<NAudioOptions>(self).echo_cancellation = value; }
        public static bool AudioOptions_echo_cancellation_set_get(HandleRef self) { return Get<NAudioOptions>(self).echo_cancellation_set; }
        public static void AudioOptions_echo_cancellation_set_set(HandleRef self, bool value) { Get<NAudioOptions>(self).echo_cancellation_set = value; }
        public static bool AudioOptions_noise_suppression_get(HandleRef self) { return Get<NAudioOptions>(self).noise_suppression; }
        public static void AudioOptions_noise_suppression_set(HandleRef self, bool value) { Get<NAudioOptions>(self).noise_suppression = value; }
        public static bool AudioOptions_noise_suppression_set_get(HandleRef self) { return Get<NAudioOptions>(self).noise_suppression_set; }
        public static void AudioOptions_noise_suppression_set_set(HandleRef self, bool value) { Get<NAudioOptions>(self).noise_suppression_set = value; }
        public static bool AudioOptions_auto_gain_control_get(HandleRef self) { return Get<NAudioOptions>(self).auto_gain_control; }
        public static void AudioOptions_auto_gain_control_set(HandleRef self, bool value) { Get<NAudioOptions>(self).auto_gain_control = value; }
        public static bool AudioOptions_auto_gain_control_set_get(HandleRef self) { return Get<NAudioOptions>(self).auto_gain_control_set; }
        public static void AudioOptions_auto_gain_control_set_set(HandleRef self, bool value) { Get<NAudioOptions>(self).auto_gain_control_set = value; }

        public static IntPtr new_MediaConfig() { return New(new NMediaConfig()); }
        public static void delete_MediaConfig(HandleRef self) { Delete(self); }
        public static void MediaConfig_audio_set(HandleRef self, bool value) { Get<NMediaConfig>(self).audio = value; }
        public static void MediaConfig_video_set(HandleRef self, bool value) { Get<NMediaConfig>(self).video = value; }
        public static void MediaConfig_idealWidth_set(HandleRef self, int value) { Get<NMediaConfig>(self).idealWidth = value; }
        public static void MediaConfig_idealHeight_set(HandleRef self, int value) { Get<NMediaConfig>(self).idealHeight = value; }
        public static void MediaConfig_minWidth_set(HandleRef self, int value) { Get<NMediaConfig>(self).minWidth = value; }
        public static void MediaConfig_minHeight_set(HandleRef self, int value) { Get<NMediaConfig>(self).minHeight = value; }
        public static void MediaConfig_maxWidth_set(HandleRef self, int value) { Get<NMediaConfig>(self).maxWidth = value; }
        public static void MediaConfig_maxHeight_set(HandleRef self, int value) { Get<NMediaConfig>(self).maxHeight = value; }
        public static void MediaConfig_maxFrameRate_set(HandleRef self, int value) { Get<NMediaConfig>(self).maxFrameRate = value; }
        public static void MediaConfig_minFrameRate_set(HandleRef self, int value) { Get<NMediaConfig>(self).minFrameRate = value; }
        public static void MediaConfig_idealFrameRate_set(HandleRef self, int value) { Get<NMediaConfig>(self).idealFrameRate = value; }
        public static void MediaConfig_videoDeviceName_set(HandleRef self, string value) { Get<NMediaConfig>(self).videoDeviceName = value ?? ""; }
        public static IntPtr MediaConfig_videoCodecs_get(HandleRef self) { return Borrow(Get<NMediaConfig>(self).videoCodecs); }
        public static void MediaConfig_videoBitrateKbits_set(HandleRef self, int value) { Get<NMediaConfig>(self).videoBitrateKbits = value; }
        public static void MediaConfig_videoContentHint_set(HandleRef self, string value) { Get<NMediaConfig>(self).videoContentHint = value ?? ""; }
        public static void MediaConfig_audio_access_set(HandleRef self, bool value) { Get<NMediaConfig>(self).audio_access = value; }
        public static void MediaConfig_audioDeviceName_set(HandleRef self, string value) { Get<NMediaConfig>(self).audioDeviceName = value ?? ""; }
        public static void MediaConfig_parallel_processing_set(HandleRef self, bool value) { Get<NMediaConfig>(self).parallel_processing = value; }
        public static void MediaConfig_frame_buffer_set(HandleRef self, bool value) { Get<NMediaConfig>(self).frame_buffer = value; }
        public static void MediaConfig_videoBitrateAs_set(HandleRef self, int value) { Get<NMediaConfig>(self).videoBitrateAs = value; }
        public static void MediaConfig_profileLevel_set(HandleRef self, string value) { Get<NMediaConfig>(self).profileLevel = value ?? ""; }
        public static void MediaConfig_force_ideal_height_set(HandleRef self, bool value) { Get<NMediaConfig>(self).force_ideal_height = value; }
        public static void MediaConfig_force_ideal_width_set(HandleRef self, bool value) { Get<NMediaConfig>(self).force_ideal_width = value; }
        public static void MediaConfig_return_local_video_set(HandleRef self, bool value) { Get<NMediaConfig>(self).return_local_video = value; }
        public static void MediaConfig_audioOutputDevice_set(HandleRef self, string value) { Get<NMediaConfig>(self).audioOutputDevice = value ?? ""; }

        // factory
        public static IntPtr PeerFactory_Create() { return New(new NFactory()); }
        public static void delete_PeerFactory(HandleRef self) { Delete(self); }
        public static bool PeerFactory_Initialize(HandleRef self, HandleRef config) { return Get<NFactory>(self).Initialize(Get<NFactoryConfig>(config)); }
        public static IntPtr PeerFactory_GetVideoInput(HandleRef self) { return New(Get<NFactory>(self).VideoInput); }
        public static IntPtr PeerFactory_GetVideoDevices(HandleRef self) { return New(Get<NFactory>(self).GetVideoDevices()); }
        public static IntPtr PeerFactory_GetAudioInputDevices(HandleRef self) { return New(new DeviceList(Get<NFactory>(self).AudioInputs)); }
        public static IntPtr PeerFactory_GetAudioOutputDevices(HandleRef self) { return New(new DeviceList(Get<NFactory>(self).AudioOutputs)); }
        public static bool PeerFactory_SelectAudioInputDevice(HandleRef self, string id, bool force) { return Get<NFactory>(self).SelectDevice(true, id); }
        public static bool PeerFactory_SelectAudioOutputDevice(HandleRef self, string id, bool force) { return Get<NFactory>(self).SelectDevice(false, id); }
        public static IntPtr PeerFactory_CreatePollingPeer(HandleRef self, HandleRef config, HandleRef mediaConfig, bool supportRenegotiation)
        {
            return New(Get<NFactory>(self).CreatePeer(Get<NPeerConfig>(config), Get<NMediaConfig>(mediaConfig)));
        }
        public static IntPtr PeerFactory_CreatePollingMediaStream(HandleRef self, HandleRef mediaConfig, HandleRef options)
        {
            return New(Get<NFactory>(self).CreateStream(Get<NMediaConfig>(mediaConfig), Opt<NAudioOptions>(options)));
        }

        // video input
        public static void delete_VideoInput(HandleRef self) { Delete(self); }
        public static void VideoInput_AddDevice(HandleRef self, string name, int width, int height, int fps) { Get<NVideoInput>(self).AddDevice(name, width, height, fps); }
        public static void VideoInput_RemoveDevice(HandleRef self, string name) { Get<NVideoInput>(self).RemoveDevice(name); }
        public static bool VideoInput_UpdateFrame(HandleRef self, string name, IntPtr data, int length, int width, int height, int type, int rotation, bool firstRowIsBottom)
        {
            return Get<NVideoInput>(self).UpdateFrame(name, data, length, width, height, type, rotation, firstRowIsBottom);
        }
        public static bool VideoInput_UpdateFrame2(HandleRef self, string name, IntPtr data, int length, int width, int height, int type, int rotation, bool firstRowIsBottom)
        {
            return Get<NVideoInput>(self).UpdateFrame(name, data, length, width, height, type, rotation, firstRowIsBottom);
        }

        // media streams and frames
        public static void delete_IPollingMediaStream(HandleRef self) { Delete(self); }
        public static bool IPollingMediaStream_HasVideoTrack(HandleRef self) { return Get<NStream>(self).Video; }
        public static bool IPollingMediaStream_HasAudioTrack(HandleRef self) { return Get<NStream>(self).Audio; }
        public static bool IPollingMediaStream_IsMute(HandleRef self) { return Get<NStream>(self).Muted; }
        public static void IPollingMediaStream_SetMute(HandleRef self, bool value) { Get<NStream>(self).Muted = value; }
        public static void IPollingMediaStream_SetVolume(HandleRef self, double volume) { Get<NStream>(self).Volume = volume; }
        public static bool IPollingMediaStream_HasFrame(HandleRef self) { return Get<NStream>(self).HasFrame(); }
        public static void IPollingMediaStream_FreeCurrentImage(HandleRef self) { Get<NStream>(self).FreeCurrentImage(); }
        public static int IPollingMediaStream_GetWidth(HandleRef self) { NFrame f = Get<NStream>(self).Current; return f == null ? 0 : f.Width; }
        public static int IPollingMediaStream_GetHeight(HandleRef self) { NFrame f = Get<NStream>(self).Current; return f == null ? 0 : f.Height; }
        public static int IPollingMediaStream_GetRotation(HandleRef self) { NFrame f = Get<NStream>(self).Current; return f == null ? 0 : f.Rotation; }
        public static uint IPollingMediaStream_CalculateByteSize(HandleRef self, int type) { NFrame f = Get<NStream>(self).Current; return f == null ? 0 : (uint)(f.Width * f.Height * Pixels.Bpp(type)); }
        public static uint IPollingMediaStream_GetImageData(HandleRef self, int type, IntPtr buffer, uint length) { return Pixels.FromRgba(Get<NStream>(self).Current, type, buffer, length); }
        public static IntPtr IPollingMediaStream_GetFrame(HandleRef self) { NFrame f = Get<NStream>(self).Current; return f == null ? IntPtr.Zero : New(new NLazyFrame(f)); }
        public static IntPtr IPollingMediaStream_DequeueAudioFrames(HandleRef self) { return New(Get<NStream>(self).DequeueAudio()); }

        public static void delete_LazyFrame(HandleRef self) { Opt<NLazyFrame>(self)?.Free(); Delete(self); }
        public static int LazyFrame_GetWidth(HandleRef self) { return Get<NLazyFrame>(self).Width; }
        public static int LazyFrame_GetHeight(HandleRef self) { return Get<NLazyFrame>(self).Height; }
        public static int LazyFrame_GetRotation(HandleRef self) { return Get<NLazyFrame>(self).Rotation; }
        public static IntPtr LazyFrame_GetI420Y(HandleRef self) { return Get<NLazyFrame>(self).Y; }
        public static IntPtr LazyFrame_GetI420U(HandleRef self) { return Get<NLazyFrame>(self).U; }
        public static IntPtr LazyFrame_GetI420V(HandleRef self) { return Get<NLazyFrame>(self).V; }
        public static uint LazyFrame_GetI420Size(HandleRef self) { return (uint)Get<NLazyFrame>(self).Size; }
        public static int LazyFrame_GetI420YStride(HandleRef self) { return Get<NLazyFrame>(self).Width; }
        public static int LazyFrame_GetI420UStride(HandleRef self) { return Get<NLazyFrame>(self).ChromaWidth; }
        public static int LazyFrame_GetI420VStride(HandleRef self) { return Get<NLazyFrame>(self).ChromaWidth; }
        public static void LazyFrame_ToBufferI420p(HandleRef self, IntPtr y, int yStride, IntPtr u, int uStride, IntPtr v, int vStride)
        {
            Get<NLazyFrame>(self).CopyTo(y, yStride, u, uStride, v, vStride);
        }

        public static IntPtr new_AudioFrames__SWIG_0() { return New(new NAudioFrames(new short[0], NStream.SampleRate, 1)); }
        public static IntPtr new_AudioFrames__SWIG_1(IntPtr data, int bits_per_sample, int sample_rate, uint number_of_channels, uint number_of_frames)
        {
            if (bits_per_sample != 16 || (data == IntPtr.Zero && number_of_frames > 0))
            {
                SWIGPendingException.Set(new ArgumentException("only 16 bit samples are supported"));
                return IntPtr.Zero;
            }
            short[] samples = new short[number_of_channels * number_of_frames];
            if (samples.Length > 0) Marshal.Copy(data, samples, 0, samples.Length);
            return New(new NAudioFrames(samples, sample_rate, (int)number_of_channels));
        }
        public static void delete_AudioFrames(HandleRef self) { Delete(self); }
        public static uint AudioFrames_GetNumberOfChannels(HandleRef self) { return (uint)Get<NAudioFrames>(self).Channels; }
        public static uint AudioFrames_GetNumberOfFrames(HandleRef self) { NAudioFrames a = Get<NAudioFrames>(self); return (uint)(a.Samples.Length / a.Channels); }
        public static int AudioFrames_GetSampleRate(HandleRef self) { return Get<NAudioFrames>(self).SampleRate; }
        public static uint AudioFrames_GetArrayLength(HandleRef self) { return (uint)Get<NAudioFrames>(self).Samples.Length; }
        public static bool AudioFrames_GetData(HandleRef self, short[] array, uint length)
        {
            short[] samples = Get<NAudioFrames>(self).Samples;
            if (array == null || length < samples.Length || length > array.Length) return false;
            Array.Copy(samples, array, samples.Length);
            return true;
        }
        public static IntPtr AudioFrames_GetRef(HandleRef self) { return Borrow(Get<NAudioFrames>(self).Samples); }

        // peers
        public static void delete_PollingPeer(HandleRef self) { Opt<NPeer>(self)?.Close(); Delete(self); }
        public static void PollingPeer_CreateOffer(HandleRef self) { Get<NPeer>(self).CreateOffer(); }
        public static void PollingPeer_Update(HandleRef self) { Get<NPeer>(self).Update(); }
        public static void PollingPeer_Flush(HandleRef self) { Get<NPeer>(self).Flush(); }
        public static void PollingPeer_Cleanup(HandleRef self) { Get<NPeer>(self).Cleanup(); }
        public static void PollingPeer_Close(HandleRef self) { Get<NPeer>(self).Close(); }
        public static void PollingPeer_RestartIce(HandleRef self) { Get<NPeer>(self).RestartIce(); }
        public static int PollingPeer_GetConnectionState(HandleRef self) { return Get<NPeer>(self).State; }
        public static bool PollingPeer_HasSignalingMessage(HandleRef self) { return Get<NPeer>(self).Signaling.Count > 0; }
        public static string PollingPeer_DequeueSignalingMessage(HandleRef self) { return Get<NPeer>(self).Signaling.Take(); }
        public static void PollingPeer_AddSignalingMessage(HandleRef self, string msg) { Get<NPeer>(self).AddSignalingMessage(msg); }
        public static bool PollingPeer_HasSignalingError(HandleRef self) { return Get<NPeer>(self).Errors.Count > 0; }
        public static string PollingPeer_DequeueSignalingError(HandleRef self) { return Get<NPeer>(self).Errors.Take(); }
        public static void PollingPeer_CreateDataChannel(HandleRef self, string label, bool reliable) { Get<NPeer>(self).CreateDataChannel(label, reliable); }
        public static int PollingPeer_CountOpenedDataChannels(HandleRef self) { return Get<NPeer>(self).CountOpenedDataChannels(); }
        public static bool PollingPeer_HasDataChannelMessage(HandleRef self) { return Get<NPeer>(self).Received.Count > 0; }
        public static bool PollingPeer_DequeueDataChannelMessage(HandleRef self, ref int index, HandleRef buffer)
        {
            return Get<NPeer>(self).DequeueMessage(ref index, Get<NMessageBuffer>(buffer));
        }
        public static string PollingPeer_GetDataChannelLabel(HandleRef self, int index) { return Get<NPeer>(self).GetLabel(index); }
        public static bool PollingPeer_Send(HandleRef self, int index, byte[] data, uint offset, uint length)
        {
            if (data == null || (ulong)offset + length > (ulong)data.Length)
            {
                SWIGPendingException.Set(new ArgumentOutOfRangeException("length", "offset + length exceeds the buffer"));
                return false;
            }
            return Get<NPeer>(self).Send(index, data, (int)offset, (int)length);
        }
        public static int PollingPeer_GetBufferedAmount(HandleRef self, int index) { return Get<NPeer>(self).GetBufferedAmount(index); }
        public static bool PollingPeer_DequeueNegotiationNeeded(HandleRef self) { return Get<NPeer>(self).DequeueNegotiationNeeded(); }
        public static IntPtr PollingPeer_GetRemoteStream(HandleRef self) { return New(Get<NPeer>(self).RemoteStream); }
        public static void PollingPeer_AddLocalStream(HandleRef self, HandleRef stream) { Get<NPeer>(self).SetLocalStream(Opt<NStream>(stream)); }
        public static void PollingPeer_ReplaceLocalStream(HandleRef self, HandleRef stream) { Get<NPeer>(self).SetLocalStream(Opt<NStream>(stream)); }
        public static void PollingPeer_RequestStats(HandleRef self) { Get<NPeer>(self).RequestStats(); }
        public static string PollingPeer_DequeueStats(HandleRef self) { return Get<NPeer>(self).Stats.Take() ?? ""; }
    }
}
