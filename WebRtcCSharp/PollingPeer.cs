/*
 * Wraps one native peer connection behind a handle and forwards each method to a matching native
 * entry point, then rethrows any exception the native call left pending. Instead of raising
 * events, the peer exposes queues that callers poll: signaling messages and errors, data-channel
 * messages, negotiation-needed flags and stats each have a check or dequeue method. Data channels
 * are addressed by an integer index, which Send, GetBufferedAmount and GetDataChannelLabel take.
 * Disposal deletes the native peer at most once, and only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace WebRtcCSharp {

public class PollingPeer : IDisposable {
  /// <summary>
  /// HandleRef pairs the native pointer with this wrapper, so the wrapper cannot be collected while
  /// a native call that uses the pointer is still running.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native peer. Dispose clears it before deleting, so a
  /// second Dispose or a later finalizer cannot delete the peer twice.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// The numeric values must match the integers the native side returns, because GetConnectionState
  /// casts them directly.
  /// </summary>
  public enum ConnectionState {
    Invalid = 0,
    Initialized = 1,
    Connecting = 2,
    Connected = 3,
    Disconnecting = 4,
    Disconnected = 5,
    Destroying = 6,
    Destroyed = 7,
    Failed = 8
  }

  /// <summary>
  /// When cMemoryOwn is false, Dispose only drops the pointer and leaves the native peer alive.
  /// </summary>
  internal PollingPeer(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PollingPeer obj) {
    // A null wrapper becomes a zero handle, so native calls receive a null pointer instead of the
    // wrapper throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PollingPeer() {
    // The finalizer passes false, but Dispose(bool) does the same work either way because the flag
    // is never read.
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Suppressing finalization stops a second, redundant cleanup. If the finalizer did run, the
    // zero-handle check would make it do nothing.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock serializes an explicit Dispose against another thread, so the check, the flag clear
    // and the delete happen as one step.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          WebRtcSwigPINVOKE.delete_PollingPeer(swigCPtr);
        }
        // The handle is zeroed even when the peer was not owned, so this wrapper no longer points
        // at native memory it does not control.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual void CreateOffer() {
    WebRtcSwigPINVOKE.PollingPeer_CreateOffer(swigCPtr);
    // The native side records exceptions instead of throwing across the boundary. Every method
    // checks the pending slot right after its call and rethrows the exception here.
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void Update() {
    WebRtcSwigPINVOKE.PollingPeer_Update(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void Flush() {
    WebRtcSwigPINVOKE.PollingPeer_Flush(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void Cleanup() {
    WebRtcSwigPINVOKE.PollingPeer_Cleanup(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void Close() {
    WebRtcSwigPINVOKE.PollingPeer_Close(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void RestartIce() {
    WebRtcSwigPINVOKE.PollingPeer_RestartIce(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual PollingPeer.ConnectionState GetConnectionState() {
    // The native int is cast without a range check. A value outside 0..8 becomes an unnamed
    // ConnectionState.
    PollingPeer.ConnectionState ret = (PollingPeer.ConnectionState)WebRtcSwigPINVOKE.PollingPeer_GetConnectionState(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool HasSignalingMessage() {
    bool ret = WebRtcSwigPINVOKE.PollingPeer_HasSignalingMessage(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual string DequeueSignalingMessage() {
    string ret = WebRtcSwigPINVOKE.PollingPeer_DequeueSignalingMessage(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void AddSignalingMessage(string msg) {
    WebRtcSwigPINVOKE.PollingPeer_AddSignalingMessage(swigCPtr, msg);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool HasSignalingError() {
    bool ret = WebRtcSwigPINVOKE.PollingPeer_HasSignalingError(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual string DequeueSignalingError() {
    string ret = WebRtcSwigPINVOKE.PollingPeer_DequeueSignalingError(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void CreateDataChannel(string label, bool reliable) {
    WebRtcSwigPINVOKE.PollingPeer_CreateDataChannel(swigCPtr, label, reliable);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual int CountOpenedDataChannels() {
    int ret = WebRtcSwigPINVOKE.PollingPeer_CountOpenedDataChannels(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool HasDataChannelMessage() {
    bool ret = WebRtcSwigPINVOKE.PollingPeer_HasDataChannelMessage(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool DequeueDataChannelMessage(ref int index, MessageBuffer buffer) {
    // index is passed by reference, so the native call can write a value back into the caller's
    // variable. A null buffer is sent as a zero handle through MessageBuffer.getCPtr.
    bool ret = WebRtcSwigPINVOKE.PollingPeer_DequeueDataChannelMessage(swigCPtr, ref index, MessageBuffer.getCPtr(buffer));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual string GetDataChannelLabel(int index) {
    string ret = WebRtcSwigPINVOKE.PollingPeer_GetDataChannelLabel(swigCPtr, index);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool Send(int index, byte[] inputBuffer, uint offset, uint length) {
    // offset and length are passed through unchecked. Nothing here compares offset + length with
    // inputBuffer.Length.
    bool ret = WebRtcSwigPINVOKE.PollingPeer_Send(swigCPtr, index, inputBuffer, offset, length);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int GetBufferedAmount(int index) {
    int ret = WebRtcSwigPINVOKE.PollingPeer_GetBufferedAmount(swigCPtr, index);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool DequeueNegotiationNeeded() {
    bool ret = WebRtcSwigPINVOKE.PollingPeer_DequeueNegotiationNeeded(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IPollingMediaStream GetRemoteStream() {
    IntPtr cPtr = WebRtcSwigPINVOKE.PollingPeer_GetRemoteStream(swigCPtr);
    // The returned wrapper owns its native stream, so disposing it deletes that stream. A zero
    // pointer yields null. If an exception is pending, the new wrapper is discarded unreturned and
    // only its finalizer can release the stream.
    IPollingMediaStream ret = (cPtr == IntPtr.Zero) ? null : new IPollingMediaStream(cPtr, true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void AddLocalStream(IPollingMediaStream stream) {
    // A null stream is passed as a zero handle through IPollingMediaStream.getCPtr.
    WebRtcSwigPINVOKE.PollingPeer_AddLocalStream(swigCPtr, IPollingMediaStream.getCPtr(stream));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void ReplaceLocalStream(IPollingMediaStream stream) {
    WebRtcSwigPINVOKE.PollingPeer_ReplaceLocalStream(swigCPtr, IPollingMediaStream.getCPtr(stream));
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void RequestStats() {
    WebRtcSwigPINVOKE.PollingPeer_RequestStats(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual string DequeueStats() {
    string ret = WebRtcSwigPINVOKE.PollingPeer_DequeueStats(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
