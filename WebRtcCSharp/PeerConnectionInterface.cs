/*
 * Wraps a native peer connection and its configuration types so managed code can drive them. Each
 * class holds a HandleRef to a native object, and every member forwards to a WebRtcSwigPINVOKE
 * entry point with that handle as the first argument. PeerConnectionInterface exposes state
 * queries, AsString conversions and Close. The nested IceServer, PortAllocatorConfig and
 * RTCConfiguration classes own or borrow their native object according to a flag fixed at
 * construction, and free it in Dispose only when they own it. Enums cross the boundary as plain
 * integers equal to each member's position. Most members that marshal strings or by-value structs
 * rethrow any exception the native side recorded, while plain int, bool and enum members make no
 * such check.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

/// <summary>
/// Wraps a reference-counted native peer connection. The base class is given the pointer after
/// PeerConnectionInterface_SWIGUpcast converts it, while this class keeps cPtr unchanged in
/// swigCPtr, so every call below passes this class's own pointer rather than the base's.
/// </summary>
public class PeerConnectionInterface : RefCountInterface {
  /// <summary>
  /// The pointer passed to every native call made by this class. Dispose sets it to a zero handle,
  /// and any later call then passes zero.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn goes to the base class, which holds the ownership flag that Dispose reads below;
  /// this class declares no flag of its own.
  /// </summary>
  internal PeerConnectionInterface(IntPtr cPtr, bool cMemoryOwn) : base(WebRtcSwigPINVOKE.PeerConnectionInterface_SWIGUpcast(cPtr), cMemoryOwn) {
    // A HandleRef keeps this wrapper reachable for as long as a platform invoke call that receives
    // it is running, so the finalizer cannot free the native object in the middle of a call.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PeerConnectionInterface obj) {
    // A null wrapper maps to a zero pointer instead of throwing, so callers can pass null straight
    // through to native code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs under a lock on this instance so that two threads disposing at once cannot both act on
  /// the handle. When the wrapper owns the native object, this method does not delete it. Instead
  /// it clears the flag and throws MethodAccessException, leaving swigCPtr set and skipping
  /// base.Dispose.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the throw, so a second Dispose call finds it false, zeroes
          // the handle and goes on to base.Dispose without throwing.
          swigCMemOwn = false;
          throw new System.MethodAccessException("C++ destructor does not have public access");
        }
        // Zeroing the handle makes any later Dispose skip this whole block.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Reached for wrappers that never owned the object, and on any call made after ownership has
      // been cleared.
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// One ICE server entry kept in native memory. Its string and vector fields are read and written
  /// through the native object on each access and are not cached on the managed side.
  /// </summary>
  public class IceServer : IDisposable {
    private HandleRef swigCPtr;
    /// <summary>
    /// True while this wrapper is responsible for deleting the native object. It is cleared just
    /// before the delete, so the delete runs at most once.
    /// </summary>
    protected bool swigCMemOwn;

    internal IceServer(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(IceServer obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    /// <summary>
    /// Finalizer path: Dispose(false) still deletes an owned native object that the program never
    /// disposed.
    /// </summary>
    ~IceServer() {
      Dispose(false);
    }

    /// <summary>
    /// Frees the object now. SuppressFinalize then stops the finalizer from running the same work a
    /// second time; even if it did run, the zeroed handle would make it do nothing.
    /// </summary>
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Acts only while the handle is nonzero, so Dispose may be called any number of times. The
    /// native delete happens only when swigCMemOwn is set, and the handle is zeroed in either case.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if (swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            WebRtcSwigPINVOKE.delete_PeerConnectionInterface_IceServer(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Allocates a fresh native IceServer and takes ownership of it.
    /// </summary>
    public IceServer() : this(WebRtcSwigPINVOKE.new_PeerConnectionInterface_IceServer__SWIG_0(), true) {
    }

    /// <summary>
    /// Copies arg0 on the native side into a new object that this wrapper owns. A null arg0 is sent
    /// as a zero pointer, and any exception recorded during the copy is thrown after the base
    /// constructor has run.
    /// </summary>
    public IceServer(IceServer arg0) : this(WebRtcSwigPINVOKE.new_PeerConnectionInterface_IceServer__SWIG_1(IceServer.getCPtr(arg0)), true) {
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Strings are marshalled on every get and set. The pending-exception check after each native
    /// call turns an error recorded on the native side into a managed exception.
    /// </summary>
    public string uri {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_uri_set(swigCPtr, value);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        string ret = WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_uri_get(swigCPtr);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// The getter builds a StringVector with ownership false over the native field, or returns null
    /// when the native pointer is zero. The setter passes the vector's pointer, and a null vector
    /// becomes a zero pointer. Neither accessor checks for a pending exception.
    /// </summary>
    public StringVector urls {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_urls_set(swigCPtr, StringVector.getCPtr(value));
      } 
      get {
        IntPtr cPtr = WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_urls_get(swigCPtr);
        return (cPtr == IntPtr.Zero) ? null : new StringVector(cPtr, false);
      } 
    }

    /// <summary>
    /// username, password and hostname below follow the same pattern as uri: each access crosses
    /// into native code and may rethrow an exception the native side recorded.
    /// </summary>
    public string username {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_username_set(swigCPtr, value);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        string ret = WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_username_get(swigCPtr);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public string password {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_password_set(swigCPtr, value);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        string ret = WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_password_get(swigCPtr);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Crosses as an int: kTlsCertPolicySecure is 0 and kTlsCertPolicyInsecureNoCheck is 1. The
    /// getter casts without any range check, so an unexpected native integer yields an enum value
    /// that has no named member.
    /// </summary>
    public TlsCertPolicy tls_cert_policy {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_tls_cert_policy_set(swigCPtr, (int)value);
      } 
      get {
        return (TlsCertPolicy)WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_tls_cert_policy_get(swigCPtr);
      } 
    }

    public string hostname {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_hostname_set(swigCPtr, value);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        string ret = WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_hostname_get(swigCPtr);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// tls_alpn_protocols and tls_elliptic_curves below share the urls pattern: a non-owning
    /// wrapper or null on read, and the vector's pointer or zero on write.
    /// </summary>
    public StringVector tls_alpn_protocols {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_tls_alpn_protocols_set(swigCPtr, StringVector.getCPtr(value));
      } 
      get {
        IntPtr cPtr = WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_tls_alpn_protocols_get(swigCPtr);
        return (cPtr == IntPtr.Zero) ? null : new StringVector(cPtr, false);
      } 
    }

    public StringVector tls_elliptic_curves {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_tls_elliptic_curves_set(swigCPtr, StringVector.getCPtr(value));
      } 
      get {
        IntPtr cPtr = WebRtcSwigPINVOKE.PeerConnectionInterface_IceServer_tls_elliptic_curves_get(swigCPtr);
        return (cPtr == IntPtr.Zero) ? null : new StringVector(cPtr, false);
      } 
    }

  }

  /// <summary>
  /// Members cross as their position: kStable is 0, kHaveRemoteOffer is 3 and kClosed is 5.
  /// Inserting or reordering members changes the integers sent to and read from native code.
  /// </summary>
  public enum SignalingState {
    kStable,
    kHaveLocalOffer,
    kHaveLocalPrAnswer,
    kHaveRemoteOffer,
    kHaveRemotePrAnswer,
    kClosed
  }

  /// <summary>
  /// Each AsString overload calls a different numbered entry point: SignalingState uses _0,
  /// IceGatheringState _1, PeerConnectionState _2 and IceConnectionState _3. The suffixes therefore
  /// do not follow declaration order. The result is wrapped with true as the second argument.
  /// </summary>
  public static new SWIGTYPE_p_absl__string_view AsString(SignalingState arg0) {
    return new SWIGTYPE_p_absl__string_view(WebRtcSwigPINVOKE.PeerConnectionInterface_AsString__SWIG_0((int)arg0), true);
  }

  /// <summary>
  /// Passes the sender's pointer, or zero for a null sender. The RTCError result is wrapped before
  /// the pending-exception check, so when an exception is thrown that wrapper is dropped without
  /// being returned.
  /// </summary>
  public virtual SWIGTYPE_p_RTCError RemoveTrackOrError(SWIGTYPE_p_rtc__scoped_refptrT_RtpSenderInterface_t sender) {
    SWIGTYPE_p_RTCError ret = new SWIGTYPE_p_RTCError(WebRtcSwigPINVOKE.PeerConnectionInterface_RemoveTrackOrError(swigCPtr, SWIGTYPE_p_rtc__scoped_refptrT_RtpSenderInterface_t.getCPtr(sender)), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reads the state as an int and casts it; for example, a native 1 becomes kHaveLocalOffer.
  /// </summary>
  public virtual SignalingState signaling_state() {
    return (SignalingState)WebRtcSwigPINVOKE.PeerConnectionInterface_signaling_state(swigCPtr);
  }

  /// <summary>
  /// kIceConnectionNew is 0 and kIceConnectionClosed is 6. kIceConnectionMax is 7, which equals the
  /// number of members declared before it.
  /// </summary>
  public enum IceConnectionState {
    kIceConnectionNew,
    kIceConnectionChecking,
    kIceConnectionConnected,
    kIceConnectionCompleted,
    kIceConnectionFailed,
    kIceConnectionDisconnected,
    kIceConnectionClosed,
    kIceConnectionMax
  }

  public static new SWIGTYPE_p_absl__string_view AsString(IceConnectionState arg0) {
    return new SWIGTYPE_p_absl__string_view(WebRtcSwigPINVOKE.PeerConnectionInterface_AsString__SWIG_3((int)arg0), true);
  }

  /// <summary>
  /// ice_connection_state and standardized_ice_connection_state return the same enum type but read
  /// separate native entry points. Nothing in this class relates the two values.
  /// </summary>
  public virtual IceConnectionState ice_connection_state() {
    return (IceConnectionState)WebRtcSwigPINVOKE.PeerConnectionInterface_ice_connection_state(swigCPtr);
  }

  public virtual IceConnectionState standardized_ice_connection_state() {
    return (IceConnectionState)WebRtcSwigPINVOKE.PeerConnectionInterface_standardized_ice_connection_state(swigCPtr);
  }

  /// <summary>
  /// kNew is 0 and kClosed is 5. This kClosed and the one in SignalingState belong to different
  /// nested enums, so the names do not clash even though both equal 5.
  /// </summary>
  public enum PeerConnectionState {
    kNew,
    kConnecting,
    kConnected,
    kDisconnected,
    kFailed,
    kClosed
  }

  public static new SWIGTYPE_p_absl__string_view AsString(PeerConnectionState state) {
    return new SWIGTYPE_p_absl__string_view(WebRtcSwigPINVOKE.PeerConnectionInterface_AsString__SWIG_2((int)state), true);
  }

  /// <summary>
  /// Same int-to-enum cast as signaling_state, with no range check.
  /// </summary>
  public virtual PeerConnectionState peer_connection_state() {
    return (PeerConnectionState)WebRtcSwigPINVOKE.PeerConnectionInterface_peer_connection_state(swigCPtr);
  }

  /// <summary>
  /// kIceGatheringNew is 0, kIceGatheringGathering is 1 and kIceGatheringComplete is 2.
  /// </summary>
  public enum IceGatheringState {
    kIceGatheringNew,
    kIceGatheringGathering,
    kIceGatheringComplete
  }

  public static new SWIGTYPE_p_absl__string_view AsString(IceGatheringState state) {
    return new SWIGTYPE_p_absl__string_view(WebRtcSwigPINVOKE.PeerConnectionInterface_AsString__SWIG_1((int)state), true);
  }

  public virtual IceGatheringState ice_gathering_state() {
    return (IceGatheringState)WebRtcSwigPINVOKE.PeerConnectionInterface_ice_gathering_state(swigCPtr);
  }

  /// <summary>
  /// Returns the optional by value in a wrapper built with true. Unlike the optional getters on
  /// RTCConfiguration, it makes no pending-exception check.
  /// </summary>
  public virtual SWIGTYPE_p_absl__optionalT_bool_t can_trickle_ice_candidates() {
    SWIGTYPE_p_absl__optionalT_bool_t ret = new SWIGTYPE_p_absl__optionalT_bool_t(WebRtcSwigPINVOKE.PeerConnectionInterface_can_trickle_ice_candidates(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// kStatsOutputLevelStandard is 0 and kStatsOutputLevelDebug is 1.
  /// </summary>
  public enum StatsOutputLevel {
    kStatsOutputLevelStandard,
    kStatsOutputLevelDebug
  }

  /// <summary>
  /// A port range and flag set kept in native memory. When it is read through
  /// RTCConfiguration.port_allocator_config, the wrapper is built with ownership false, so its
  /// Dispose zeroes the handle without deleting the object.
  /// </summary>
  public class PortAllocatorConfig : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal PortAllocatorConfig(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(PortAllocatorConfig obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~PortAllocatorConfig() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if (swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            WebRtcSwigPINVOKE.delete_PeerConnectionInterface_PortAllocatorConfig(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// min_port and max_port are forwarded exactly as given. Nothing here checks that min_port is
    /// at most max_port or that either value lies in the port range.
    /// </summary>
    public int min_port {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_PortAllocatorConfig_min_port_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_PortAllocatorConfig_min_port_get(swigCPtr);
      } 
    }

    public int max_port {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_PortAllocatorConfig_max_port_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_PortAllocatorConfig_max_port_get(swigCPtr);
      } 
    }

    /// <summary>
    /// A uint bit mask passed through unchanged; the caller is responsible for combining bits.
    /// </summary>
    public uint flags {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_PortAllocatorConfig_flags_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_PortAllocatorConfig_flags_get(swigCPtr);
      } 
    }

    /// <summary>
    /// Allocates a new native config that this wrapper owns.
    /// </summary>
    public PortAllocatorConfig() : this(WebRtcSwigPINVOKE.new_PeerConnectionInterface_PortAllocatorConfig(), true) {
    }

  }

  /// <summary>
  /// kNone is 0, kRelay is 1, kNoHost is 2 and kAll is 3. These are the values carried by
  /// RTCConfiguration.type.
  /// </summary>
  public enum IceTransportsType {
    kNone,
    kRelay,
    kNoHost,
    kAll
  }

  /// <summary>
  /// kSafe is 0 and kAggressive is 1. The constructor that takes this type casts it to int.
  /// </summary>
  public enum RTCConfigurationType {
    kSafe,
    kAggressive
  }

  /// <summary>
  /// Native configuration for a peer connection. Each of its three constructors yields an object
  /// owned by this wrapper. Its members either forward plain values or wrap pointers and by-value
  /// structs, as noted on each one.
  /// </summary>
  public class RTCConfiguration : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    /// <summary>
    /// Used when a native pointer already exists. cMemoryOwn decides whether Dispose will delete
    /// that pointer.
    /// </summary>
    internal RTCConfiguration(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(RTCConfiguration obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~RTCConfiguration() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Same once-only release as IceServer: the delete happens only for an owned object, and the
    /// handle is zeroed either way.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if (swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            WebRtcSwigPINVOKE.delete_PeerConnectionInterface_RTCConfiguration(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// These three constants are read from native code once, when the class is first initialized,
    /// and never change afterwards. Compare against these fields rather than against literals,
    /// because their values exist only on the native side.
    /// </summary>
    public static readonly int kUndefined = WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_kUndefined_get();
    public static readonly int kAudioJitterBufferMaxPackets = WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_kAudioJitterBufferMaxPackets_get();
    public static readonly int kAggressiveIceConnectionReceivingTimeout = WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_kAggressiveIceConnectionReceivingTimeout_get();

    /// <summary>
    /// Default native configuration, owned by this wrapper.
    /// </summary>
    public RTCConfiguration() : this(WebRtcSwigPINVOKE.new_PeerConnectionInterface_RTCConfiguration__SWIG_0(), true) {
    }

    /// <summary>
    /// A native copy of arg0; a null arg0 is sent as a zero pointer. Any exception recorded during
    /// the copy is thrown after construction.
    /// </summary>
    public RTCConfiguration(RTCConfiguration arg0) : this(WebRtcSwigPINVOKE.new_PeerConnectionInterface_RTCConfiguration__SWIG_1(RTCConfiguration.getCPtr(arg0)), true) {
      if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Builds the configuration from a preset; for example, kAggressive is passed as 1.
    /// </summary>
    public RTCConfiguration(RTCConfigurationType type) : this(WebRtcSwigPINVOKE.new_PeerConnectionInterface_RTCConfiguration__SWIG_2((int)type), true) {
    }

    /// <summary>
    /// From dscp through experiment_cpu_load_estimator, these settings are getter and setter method
    /// pairs rather than properties. Each method is its own native call, with no pending-exception
    /// check.
    /// </summary>
    public bool dscp() {
      return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_dscp(swigCPtr);
    }

    public void set_dscp(bool enable) {
      WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_set_dscp(swigCPtr, enable);
    }

    public bool cpu_adaptation() {
      return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_cpu_adaptation(swigCPtr);
    }

    public void set_cpu_adaptation(bool enable) {
      WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_set_cpu_adaptation(swigCPtr, enable);
    }

    public bool suspend_below_min_bitrate() {
      return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_suspend_below_min_bitrate(swigCPtr);
    }

    public void set_suspend_below_min_bitrate(bool enable) {
      WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_set_suspend_below_min_bitrate(swigCPtr, enable);
    }

    public bool prerenderer_smoothing() {
      return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_prerenderer_smoothing(swigCPtr);
    }

    public void set_prerenderer_smoothing(bool enable) {
      WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_set_prerenderer_smoothing(swigCPtr, enable);
    }

    public bool experiment_cpu_load_estimator() {
      return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_experiment_cpu_load_estimator(swigCPtr);
    }

    public void set_experiment_cpu_load_estimator(bool enable) {
      WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_set_experiment_cpu_load_estimator(swigCPtr, enable);
    }

    /// <summary>
    /// The RTCP report intervals are ints passed through unchecked; no range is enforced on the
    /// managed side.
    /// </summary>
    public int audio_rtcp_report_interval_ms() {
      return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_audio_rtcp_report_interval_ms(swigCPtr);
    }

    public void set_audio_rtcp_report_interval_ms(int audio_rtcp_report_interval_ms) {
      WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_set_audio_rtcp_report_interval_ms(swigCPtr, audio_rtcp_report_interval_ms);
    }

    public int video_rtcp_report_interval_ms() {
      return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_video_rtcp_report_interval_ms(swigCPtr);
    }

    public void set_video_rtcp_report_interval_ms(int video_rtcp_report_interval_ms) {
      WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_set_video_rtcp_report_interval_ms(swigCPtr, video_rtcp_report_interval_ms);
    }

    /// <summary>
    /// min_port, max_port and port_allocator_flags are accessor methods on the configuration
    /// itself. They use different native entry points from the PortAllocatorConfig properties of
    /// the same names.
    /// </summary>
    public int min_port() {
      return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_min_port(swigCPtr);
    }

    public void set_min_port(int port) {
      WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_set_min_port(swigCPtr, port);
    }

    public int max_port() {
      return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_max_port(swigCPtr);
    }

    public void set_max_port(int port) {
      WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_set_max_port(swigCPtr, port);
    }

    public uint port_allocator_flags() {
      return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_port_allocator_flags(swigCPtr);
    }

    public void set_port_allocator_flags(uint flags) {
      WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_set_port_allocator_flags(swigCPtr, flags);
    }

    /// <summary>
    /// Reading returns an IceServers wrapper with ownership false over the native field, or null
    /// for a zero pointer. Writing passes the list's pointer, or zero if the list is null.
    /// </summary>
    public IceServers servers {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_servers_set(swigCPtr, IceServers.getCPtr(value));
      } 
      get {
        IntPtr cPtr = WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_servers_get(swigCPtr);
        return (cPtr == IntPtr.Zero) ? null : new IceServers(cPtr, false);
      } 
    }

    /// <summary>
    /// Holds an IceTransportsType; for example, kRelay is sent as 1 and read back through an
    /// unchecked cast.
    /// </summary>
    public IceTransportsType type {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_type_set(swigCPtr, (int)value);
      } 
      get {
        return (IceTransportsType)WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_type_get(swigCPtr);
      } 
    }

    /// <summary>
    /// kBundlePolicyBalanced is 0, kBundlePolicyMaxBundle is 1 and kBundlePolicyMaxCompat is 2.
    /// Both directions use plain int casts.
    /// </summary>
    public BundlePolicy bundle_policy {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_bundle_policy_set(swigCPtr, (int)value);
      } 
      get {
        return (BundlePolicy)WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_bundle_policy_get(swigCPtr);
      } 
    }

    /// <summary>
    /// kRtcpMuxPolicyNegotiate travels as 0 and kRtcpMuxPolicyRequire as 1.
    /// </summary>
    public RtcpMuxPolicy rtcp_mux_policy {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_rtcp_mux_policy_set(swigCPtr, (int)value);
      } 
      get {
        return (RtcpMuxPolicy)WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_rtcp_mux_policy_get(swigCPtr);
      } 
    }

    /// <summary>
    /// Same pointer pattern as servers: a non-owning wrapper or null on read, and the pointer or
    /// zero on write.
    /// </summary>
    public SWIGTYPE_p_std__vectorT_rtc__scoped_refptrT_rtc__RTCCertificate_t_t certificates {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_certificates_set(swigCPtr, SWIGTYPE_p_std__vectorT_rtc__scoped_refptrT_rtc__RTCCertificate_t_t.getCPtr(value));
      } 
      get {
        IntPtr cPtr = WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_certificates_get(swigCPtr);
        return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_std__vectorT_rtc__scoped_refptrT_rtc__RTCCertificate_t_t(cPtr, false);
      } 
    }

    /// <summary>
    /// A plain int with no pending-exception check; the same applies to the bool and int fields
    /// that follow up to screencast_min_bitrate.
    /// </summary>
    public int ice_candidate_pool_size {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_candidate_pool_size_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_candidate_pool_size_get(swigCPtr);
      } 
    }

    public bool disable_ipv6_on_wifi {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_disable_ipv6_on_wifi_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_disable_ipv6_on_wifi_get(swigCPtr);
      } 
    }

    public int max_ipv6_networks {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_max_ipv6_networks_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_max_ipv6_networks_get(swigCPtr);
      } 
    }

    public bool disable_link_local_networks {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_disable_link_local_networks_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_disable_link_local_networks_get(swigCPtr);
      } 
    }

    /// <summary>
    /// Optional fields cross as whole native objects. The setter passes the wrapper's pointer, the
    /// getter wraps the returned value with true, and both rethrow any pending native exception.
    /// The getter never returns null.
    /// </summary>
    public SWIGTYPE_p_absl__optionalT_int_t screencast_min_bitrate {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_screencast_min_bitrate_set(swigCPtr, SWIGTYPE_p_absl__optionalT_int_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_int_t ret = new SWIGTYPE_p_absl__optionalT_int_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_screencast_min_bitrate_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Same optional pattern as screencast_min_bitrate, holding a bool.
    /// </summary>
    public SWIGTYPE_p_absl__optionalT_bool_t combined_audio_video_bwe {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_combined_audio_video_bwe_set(swigCPtr, SWIGTYPE_p_absl__optionalT_bool_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_bool_t ret = new SWIGTYPE_p_absl__optionalT_bool_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_combined_audio_video_bwe_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// kTcpCandidatePolicyEnabled is 0 and kTcpCandidatePolicyDisabled is 1.
    /// </summary>
    public TcpCandidatePolicy tcp_candidate_policy {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_tcp_candidate_policy_set(swigCPtr, (int)value);
      } 
      get {
        return (TcpCandidatePolicy)WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_tcp_candidate_policy_get(swigCPtr);
      } 
    }

    /// <summary>
    /// kCandidateNetworkPolicyAll is 0 and kCandidateNetworkPolicyLowCost is 1.
    /// </summary>
    public CandidateNetworkPolicy candidate_network_policy {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_candidate_network_policy_set(swigCPtr, (int)value);
      } 
      get {
        return (CandidateNetworkPolicy)WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_candidate_network_policy_get(swigCPtr);
      } 
    }

    /// <summary>
    /// A plain int. The kAudioJitterBufferMaxPackets field above is read separately from native
    /// code, and this setter does not apply it.
    /// </summary>
    public int audio_jitter_buffer_max_packets {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_audio_jitter_buffer_max_packets_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_audio_jitter_buffer_max_packets_get(swigCPtr);
      } 
    }

    public bool audio_jitter_buffer_fast_accelerate {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_audio_jitter_buffer_fast_accelerate_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_audio_jitter_buffer_fast_accelerate_get(swigCPtr);
      } 
    }

    public int audio_jitter_buffer_min_delay_ms {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_audio_jitter_buffer_min_delay_ms_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_audio_jitter_buffer_min_delay_ms_get(swigCPtr);
      } 
    }

    /// <summary>
    /// A plain int. The kAggressiveIceConnectionReceivingTimeout constant above is not applied
    /// here; a caller must assign it explicitly.
    /// </summary>
    public int ice_connection_receiving_timeout {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_connection_receiving_timeout_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_connection_receiving_timeout_get(swigCPtr);
      } 
    }

    public int ice_backup_candidate_pair_ping_interval {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_backup_candidate_pair_ping_interval_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_backup_candidate_pair_ping_interval_get(swigCPtr);
      } 
    }

    /// <summary>
    /// GATHER_ONCE is 0 and GATHER_CONTINUALLY is 1.
    /// </summary>
    public ContinualGatheringPolicy continual_gathering_policy {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_continual_gathering_policy_set(swigCPtr, (int)value);
      } 
      get {
        return (ContinualGatheringPolicy)WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_continual_gathering_policy_get(swigCPtr);
      } 
    }

    public bool prioritize_most_likely_ice_candidate_pairs {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_prioritize_most_likely_ice_candidate_pairs_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_prioritize_most_likely_ice_candidate_pairs_get(swigCPtr);
      } 
    }

    /// <summary>
    /// A by-value struct: the getter wraps the returned value with true, and both accessors check
    /// for a pending exception.
    /// </summary>
    public SWIGTYPE_p_cricket__MediaConfig media_config {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_media_config_set(swigCPtr, SWIGTYPE_p_cricket__MediaConfig.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_cricket__MediaConfig ret = new SWIGTYPE_p_cricket__MediaConfig(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_media_config_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public bool prune_turn_ports {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_prune_turn_ports_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_prune_turn_ports_get(swigCPtr);
      } 
    }

    /// <summary>
    /// A by-value struct with pending-exception checks on both get and set.
    /// </summary>
    public SWIGTYPE_p_PortPrunePolicy turn_port_prune_policy {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_turn_port_prune_policy_set(swigCPtr, SWIGTYPE_p_PortPrunePolicy.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_PortPrunePolicy ret = new SWIGTYPE_p_PortPrunePolicy(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_turn_port_prune_policy_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Reads the prune policy through a different native entry point from the
    /// turn_port_prune_policy property and skips the pending-exception check.
    /// </summary>
    public SWIGTYPE_p_PortPrunePolicy GetTurnPortPrunePolicy() {
      SWIGTYPE_p_PortPrunePolicy ret = new SWIGTYPE_p_PortPrunePolicy(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_GetTurnPortPrunePolicy(swigCPtr), true);
      return ret;
    }

    public bool presume_writable_when_fully_relayed {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_presume_writable_when_fully_relayed_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_presume_writable_when_fully_relayed_get(swigCPtr);
      } 
    }

    public bool enable_ice_renomination {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_enable_ice_renomination_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_enable_ice_renomination_get(swigCPtr);
      } 
    }

    public bool redetermine_role_on_ice_restart {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_redetermine_role_on_ice_restart_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_redetermine_role_on_ice_restart_get(swigCPtr);
      } 
    }

    public bool surface_ice_candidates_on_ice_transport_type_changed {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_surface_ice_candidates_on_ice_transport_type_changed_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_surface_ice_candidates_on_ice_transport_type_changed_get(swigCPtr);
      } 
    }

    /// <summary>
    /// The interval and timeout optionals from here through
    /// stable_writable_connection_ping_interval_ms all follow the screencast_min_bitrate pattern.
    /// </summary>
    public SWIGTYPE_p_absl__optionalT_int_t ice_check_interval_strong_connectivity {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_check_interval_strong_connectivity_set(swigCPtr, SWIGTYPE_p_absl__optionalT_int_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_int_t ret = new SWIGTYPE_p_absl__optionalT_int_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_check_interval_strong_connectivity_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public SWIGTYPE_p_absl__optionalT_int_t ice_check_interval_weak_connectivity {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_check_interval_weak_connectivity_set(swigCPtr, SWIGTYPE_p_absl__optionalT_int_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_int_t ret = new SWIGTYPE_p_absl__optionalT_int_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_check_interval_weak_connectivity_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public SWIGTYPE_p_absl__optionalT_int_t ice_check_min_interval {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_check_min_interval_set(swigCPtr, SWIGTYPE_p_absl__optionalT_int_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_int_t ret = new SWIGTYPE_p_absl__optionalT_int_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_check_min_interval_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public SWIGTYPE_p_absl__optionalT_int_t ice_unwritable_timeout {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_unwritable_timeout_set(swigCPtr, SWIGTYPE_p_absl__optionalT_int_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_int_t ret = new SWIGTYPE_p_absl__optionalT_int_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_unwritable_timeout_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public SWIGTYPE_p_absl__optionalT_int_t ice_unwritable_min_checks {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_unwritable_min_checks_set(swigCPtr, SWIGTYPE_p_absl__optionalT_int_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_int_t ret = new SWIGTYPE_p_absl__optionalT_int_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_unwritable_min_checks_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public SWIGTYPE_p_absl__optionalT_int_t ice_inactive_timeout {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_inactive_timeout_set(swigCPtr, SWIGTYPE_p_absl__optionalT_int_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_int_t ret = new SWIGTYPE_p_absl__optionalT_int_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_ice_inactive_timeout_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public SWIGTYPE_p_absl__optionalT_int_t stun_candidate_keepalive_interval {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_stun_candidate_keepalive_interval_set(swigCPtr, SWIGTYPE_p_absl__optionalT_int_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_int_t ret = new SWIGTYPE_p_absl__optionalT_int_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_stun_candidate_keepalive_interval_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// A pointer field. The getter returns a wrapper with ownership false, or null for a zero
    /// pointer. The setter sends the wrapper's pointer, or zero for null, and makes no exception
    /// check.
    /// </summary>
    public SWIGTYPE_p_webrtc__TurnCustomizer turn_customizer {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_turn_customizer_set(swigCPtr, SWIGTYPE_p_webrtc__TurnCustomizer.getCPtr(value));
      } 
      get {
        IntPtr cPtr = WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_turn_customizer_get(swigCPtr);
        return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_webrtc__TurnCustomizer(cPtr, false);
      } 
    }

    /// <summary>
    /// An optional adapter type, handled like the other optionals.
    /// </summary>
    public SWIGTYPE_p_absl__optionalT_rtc__AdapterType_t network_preference {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_network_preference_set(swigCPtr, SWIGTYPE_p_absl__optionalT_rtc__AdapterType_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_rtc__AdapterType_t ret = new SWIGTYPE_p_absl__optionalT_rtc__AdapterType_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_network_preference_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Cast to and from int with no range check; the SdpSemantics values are defined outside this
    /// class.
    /// </summary>
    public SdpSemantics sdp_semantics {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_sdp_semantics_set(swigCPtr, (int)value);
      } 
      get {
        return (SdpSemantics)WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_sdp_semantics_get(swigCPtr);
      } 
    }

    public bool active_reset_srtp_params {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_active_reset_srtp_params_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_active_reset_srtp_params_get(swigCPtr);
      } 
    }

    /// <summary>
    /// An optional struct, handled like the other optionals.
    /// </summary>
    public SWIGTYPE_p_absl__optionalT_CryptoOptions_t crypto_options {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_crypto_options_set(swigCPtr, SWIGTYPE_p_absl__optionalT_CryptoOptions_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_CryptoOptions_t ret = new SWIGTYPE_p_absl__optionalT_CryptoOptions_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_crypto_options_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public bool offer_extmap_allow_mixed {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_offer_extmap_allow_mixed_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_offer_extmap_allow_mixed_get(swigCPtr);
      } 
    }

    /// <summary>
    /// A string field that is marshalled on each access, with pending-exception checks like
    /// IceServer.uri.
    /// </summary>
    public string turn_logging_id {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_turn_logging_id_set(swigCPtr, value);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        string ret = WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_turn_logging_id_get(swigCPtr);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public bool enable_implicit_rollback {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_enable_implicit_rollback_set(swigCPtr, value);
      } 
      get {
        return WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_enable_implicit_rollback_get(swigCPtr);
      } 
    }

    public SWIGTYPE_p_absl__optionalT_bool_t allow_codec_switching {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_allow_codec_switching_set(swigCPtr, SWIGTYPE_p_absl__optionalT_bool_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_bool_t ret = new SWIGTYPE_p_absl__optionalT_bool_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_allow_codec_switching_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public SWIGTYPE_p_absl__optionalT_int_t report_usage_pattern_delay_ms {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_report_usage_pattern_delay_ms_set(swigCPtr, SWIGTYPE_p_absl__optionalT_int_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_int_t ret = new SWIGTYPE_p_absl__optionalT_int_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_report_usage_pattern_delay_ms_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    public SWIGTYPE_p_absl__optionalT_int_t stable_writable_connection_ping_interval_ms {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_stable_writable_connection_ping_interval_ms_set(swigCPtr, SWIGTYPE_p_absl__optionalT_int_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_int_t ret = new SWIGTYPE_p_absl__optionalT_int_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_stable_writable_connection_ping_interval_ms_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// A by-value struct with pending-exception checks on both get and set.
    /// </summary>
    public SWIGTYPE_p_VpnPreference vpn_preference {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_vpn_preference_set(swigCPtr, SWIGTYPE_p_VpnPreference.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_VpnPreference ret = new SWIGTYPE_p_VpnPreference(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_vpn_preference_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Same pointer pattern as certificates.
    /// </summary>
    public SWIGTYPE_p_std__vectorT_rtc__NetworkMask_t vpn_list {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_vpn_list_set(swigCPtr, SWIGTYPE_p_std__vectorT_rtc__NetworkMask_t.getCPtr(value));
      } 
      get {
        IntPtr cPtr = WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_vpn_list_get(swigCPtr);
        return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_std__vectorT_rtc__NetworkMask_t(cPtr, false);
      } 
    }

    /// <summary>
    /// Reading returns a PortAllocatorConfig with ownership false, or null, so disposing that
    /// wrapper frees nothing. Writing passes the config's pointer, or zero if it is null.
    /// </summary>
    public PortAllocatorConfig port_allocator_config {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_port_allocator_config_set(swigCPtr, PortAllocatorConfig.getCPtr(value));
      } 
      get {
        IntPtr cPtr = WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_port_allocator_config_get(swigCPtr);
        return (cPtr == IntPtr.Zero) ? null : new PortAllocatorConfig(cPtr, false);
      } 
    }

    /// <summary>
    /// An optional time value, handled like the other optionals.
    /// </summary>
    public SWIGTYPE_p_absl__optionalT_TimeDelta_t pacer_burst_interval {
      set {
        WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_pacer_burst_interval_set(swigCPtr, SWIGTYPE_p_absl__optionalT_TimeDelta_t.getCPtr(value));
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        SWIGTYPE_p_absl__optionalT_TimeDelta_t ret = new SWIGTYPE_p_absl__optionalT_TimeDelta_t(WebRtcSwigPINVOKE.PeerConnectionInterface_RTCConfiguration_pacer_burst_interval_get(swigCPtr), true);
        if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

  }

  /// <summary>
  /// kBundlePolicyBalanced is 0, kBundlePolicyMaxBundle is 1 and kBundlePolicyMaxCompat is 2, as
  /// used by RTCConfiguration.bundle_policy.
  /// </summary>
  public enum BundlePolicy {
    kBundlePolicyBalanced,
    kBundlePolicyMaxBundle,
    kBundlePolicyMaxCompat
  }

  /// <summary>
  /// kRtcpMuxPolicyNegotiate is 0 and kRtcpMuxPolicyRequire is 1.
  /// </summary>
  public enum RtcpMuxPolicy {
    kRtcpMuxPolicyNegotiate,
    kRtcpMuxPolicyRequire
  }

  public enum TcpCandidatePolicy {
    kTcpCandidatePolicyEnabled,
    kTcpCandidatePolicyDisabled
  }

  public enum CandidateNetworkPolicy {
    kCandidateNetworkPolicyAll,
    kCandidateNetworkPolicyLowCost
  }

  /// <summary>
  /// The integers used by continual_gathering_policy are the member positions, 0 and 1.
  /// </summary>
  public enum ContinualGatheringPolicy {
    GATHER_ONCE,
    GATHER_CONTINUALLY
  }

  /// <summary>
  /// Forwards with this instance's pointer; once Dispose has zeroed the handle, the native call
  /// receives zero.
  /// </summary>
  public virtual void StopRtcEventLog() {
    WebRtcSwigPINVOKE.PeerConnectionInterface_StopRtcEventLog(swigCPtr);
  }

  /// <summary>
  /// Forwards directly, like StopRtcEventLog, with no pending-exception check.
  /// </summary>
  public virtual void Close() {
    WebRtcSwigPINVOKE.PeerConnectionInterface_Close(swigCPtr);
  }

  /// <summary>
  /// Used by IceServer.tls_cert_policy: kTlsCertPolicySecure is 0 and kTlsCertPolicyInsecureNoCheck
  /// is 1.
  /// </summary>
  public enum TlsCertPolicy {
    kTlsCertPolicySecure,
    kTlsCertPolicyInsecureNoCheck
  }

}
}
