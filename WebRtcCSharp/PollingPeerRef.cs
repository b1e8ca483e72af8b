/*
 * Wraps a native reference holder for a PollingPeer, with the same lifetime pattern as
 * PollingMediaStreamRef. The wrapper owns the holder and deletes it once, through Dispose or the
 * finalizer, while get, __ref__, __deref__ and release return PollingPeer wrappers that don't own
 * the peer. The peer's methods are forwarded through the holder and read queued state by polling:
 * signaling messages, signaling errors, data-channel messages and negotiation flags each come out
 * through a Has or Dequeue call. Outgoing signaling goes in through AddSignalingMessage, and media
 * is exchanged as PollingMediaStreamRef objects.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class PollingPeerRef : IDisposable {
  /// <summary>
  /// Handle to the native holder; Dispose sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PollingPeerRef(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }
  internal static HandleRef getCPtr(PollingPeerRef obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PollingPeerRef() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The ownership flag is cleared before delete_PollingPeerRef under the lock, so Dispose and
    // the finalizer together free the holder at most once.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          WebRtcSwigPINVOKE.delete_PollingPeerRef(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public PollingPeerRef() : this(WebRtcSwigPINVOKE.new_PollingPeerRef__SWIG_0(), true) {
  }

  public PollingPeerRef(SWIGTYPE_p_std__nullptr_t arg0) : this(WebRtcSwigPINVOKE.new_PollingPeerRef__SWIG_1(SWIGTYPE_p_std__nullptr_t.getCPtr(arg0)), true) {
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public PollingPeerRef(PollingPeer p) : this(WebRtcSwigPINVOKE.new_PollingPeerRef__SWIG_2(PollingPeer.getCPtr(p)), true) {
  }

  public PollingPeerRef(PollingPeerRef r) : this(WebRtcSwigPINVOKE.new_PollingPeerRef__SWIG_3(PollingPeerRef.getCPtr(r)), true) {
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public PollingPeer get() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PollingPeerRef_get(swigCPtr);
    // Created with ownership false, so disposing the returned PollingPeer won't delete the native
    // peer; a zero pointer gives null.
    PollingPeer ret = (cPtr == IntPtr.Zero) ? null : new PollingPeer(cPtr, false);
    return ret;
  }

  public PollingPeer __ref__() {
    // There is no zero check here, so a wrapper comes back even for a zero pointer.
    return new PollingPeer(WebRtcSwigPINVOKE.PollingPeerRef___ref__(swigCPtr), false);
  }

  public PollingPeer __deref__() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PollingPeerRef___deref__(swigCPtr);
    PollingPeer ret = (cPtr == IntPtr.Zero) ? null : new PollingPeer(cPtr, false);
    return ret;
  }

  public PollingPeer release() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PollingPeerRef_release(swigCPtr);
    PollingPeer ret = (cPtr == IntPtr.Zero) ? null : new PollingPeer(cPtr, false);
    return ret;
  }

  public void swap(SWIGTYPE_p_p_PollingPeer pp) {
    WebRtcSwigPINVOKE.PollingPeerRef_swap__SWIG_0(swigCPtr, SWIGTYPE_p_p_PollingPeer.getCPtr(pp));
  }

  public void swap(PollingPeerRef r) {
    WebRtcSwigPINVOKE.PollingPeerRef_swap__SWIG_1(swigCPtr, PollingPeerRef.getCPtr(r));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public void CreateOffer() {
    WebRtcSwigPINVOKE.PollingPeerRef_CreateOffer(swigCPtr);
  }

  public void Update() {
    WebRtcSwigPINVOKE.PollingPeerRef_Update(swigCPtr);
  }

  public void Flush() {
    WebRtcSwigPINVOKE.PollingPeerRef_Flush(swigCPtr);
  }

  public void Cleanup() {
    WebRtcSwigPINVOKE.PollingPeerRef_Cleanup(swigCPtr);
  }

  public void Close() {
    WebRtcSwigPINVOKE.PollingPeerRef_Close(swigCPtr);
  }

  public void RestartIce() {
    WebRtcSwigPINVOKE.PollingPeerRef_RestartIce(swigCPtr);
  }

  public PollingPeer.ConnectionState GetConnectionState() {
    // The native int is cast to the nested enum without a range check, so an unknown value passes
    // through as an unnamed enum value.
    PollingPeer.ConnectionState ret = (PollingPeer.ConnectionState)WebRtcSwigPINVOKE.PollingPeerRef_GetConnectionState(swigCPtr);
    return ret;
  }

  public bool HasSignalingMessage() {
    bool ret = WebRtcSwigPINVOKE.PollingPeerRef_HasSignalingMessage(swigCPtr);
    return ret;
  }

  public string DequeueSignalingMessage() {
    string ret = WebRtcSwigPINVOKE.PollingPeerRef_DequeueSignalingMessage(swigCPtr);
    return ret;
  }

  /// <summary>
  /// msg crosses to native code as a string, and a native error during the add is rethrown here.
  /// </summary>
  public void AddSignalingMessage(string msg) {
    WebRtcSwigPINVOKE.PollingPeerRef_AddSignalingMessage(swigCPtr, msg);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool HasSignalingError() {
    bool ret = WebRtcSwigPINVOKE.PollingPeerRef_HasSignalingError(swigCPtr);
    return ret;
  }

  public string DequeueSignalingError() {
    string ret = WebRtcSwigPINVOKE.PollingPeerRef_DequeueSignalingError(swigCPtr);
    return ret;
  }

  public void CreateDataChannel(string label, SWIGTYPE_p_webrtc__DataChannelInit config) {
    // This overload takes a native DataChannelInit; a null config becomes a zero pointer through
    // getCPtr.
    WebRtcSwigPINVOKE.PollingPeerRef_CreateDataChannel__SWIG_0(swigCPtr, label, SWIGTYPE_p_webrtc__DataChannelInit.getCPtr(config));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public void CreateDataChannel(string label, bool reliable) {
    WebRtcSwigPINVOKE.PollingPeerRef_CreateDataChannel__SWIG_1(swigCPtr, label, reliable);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public int CountOpenedDataChannels() {
    int ret = WebRtcSwigPINVOKE.PollingPeerRef_CountOpenedDataChannels(swigCPtr);
    return ret;
  }

  public bool HasDataChannelMessage() {
    bool ret = WebRtcSwigPINVOKE.PollingPeerRef_HasDataChannelMessage(swigCPtr);
    return ret;
  }

  public bool DequeueDataChannelMessage(ref int index, DataBuffer buffer) {
    // index is passed by reference, so native code can both read and overwrite it; the bool result
    // comes straight from native code.
    bool ret = WebRtcSwigPINVOKE.PollingPeerRef_DequeueDataChannelMessage(swigCPtr, ref index, DataBuffer.getCPtr(buffer));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string GetDataChannelLabel(int index) {
    string ret = WebRtcSwigPINVOKE.PollingPeerRef_GetDataChannelLabel(swigCPtr, index);
    return ret;
  }

  public bool Send(int index, byte[] inputBuffer, uint offset, uint length) {
    // The whole array, offset and length go to native code unchanged. Nothing here checks that
    // offset + length fits in inputBuffer; for example, offset 4 with length 10 needs at least 14
    // bytes.
    bool ret = WebRtcSwigPINVOKE.PollingPeerRef_Send(swigCPtr, index, inputBuffer, offset, length);
    return ret;
  }

  public int GetBufferedAmount(int index) {
    int ret = WebRtcSwigPINVOKE.PollingPeerRef_GetBufferedAmount(swigCPtr, index);
    return ret;
  }

  public bool DequeueNegotiationNeeded() {
    bool ret = WebRtcSwigPINVOKE.PollingPeerRef_DequeueNegotiationNeeded(swigCPtr);
    return ret;
  }

  public PollingMediaStreamRef GetRemoteStream() {
    // Always returns a new owning PollingMediaStreamRef with no zero check, and the caller
    // disposes it.
    return new PollingMediaStreamRef(WebRtcSwigPINVOKE.PollingPeerRef_GetRemoteStream(swigCPtr), true);
  }

  public void AddLocalStream(PollingMediaStreamRef stream) {
    // A null stream becomes a zero pointer through getCPtr, and native errors are rethrown.
    WebRtcSwigPINVOKE.PollingPeerRef_AddLocalStream(swigCPtr, PollingMediaStreamRef.getCPtr(stream));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public void ReplaceLocalStream(PollingMediaStreamRef stream) {
    WebRtcSwigPINVOKE.PollingPeerRef_ReplaceLocalStream(swigCPtr, PollingMediaStreamRef.getCPtr(stream));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public void AddRef() {
    WebRtcSwigPINVOKE.PollingPeerRef_AddRef(swigCPtr);
  }

  public RefCountReleaseStatus Release() {
    return (RefCountReleaseStatus)WebRtcSwigPINVOKE.PollingPeerRef_Release(swigCPtr);
  }

}

}
