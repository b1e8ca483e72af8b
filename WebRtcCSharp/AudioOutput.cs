/*
 * Forwards calls to a native audio output object. Devices are added and removed by name, and
 * DequeueAudioSamples passes a caller buffer with stream ids and the wanted rate and channel
 * count. GetTrackIdentity returns an owned vector for an id, and Update is a plain native call.
 * Every method uses the stored native pointer and rethrows any pending native exception before
 * returning.
 */
namespace WebRtcCSharp {

using System;
using System.Runtime.InteropServices;

public class AudioOutput : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal AudioOutput(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(AudioOutput obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~AudioOutput() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          WebRtcSwigPINVOKE.delete_AudioOutput(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual int AddDevice(string name) {
    // Unlike AudioInput.AddDevice, this returns the native int result, which is passed back
    // unchanged.
    int ret = WebRtcSwigPINVOKE.AudioOutput_AddDevice(swigCPtr, name);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void RemoveDevice(string name) {
    WebRtcSwigPINVOKE.AudioOutput_RemoveDevice(swigCPtr, name);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual int DequeueAudioSamples(int id, int groupId, int peerId, int sample_rate, int channels, short [] array_ptr, int array_len) {
    // The caller's short buffer and its stated length go to native code with the ids, rate and
    // channel count; what lands in the buffer and the int result both come from native code.
    int ret = WebRtcSwigPINVOKE.AudioOutput_DequeueAudioSamples(swigCPtr, id, groupId, peerId, sample_rate, channels, array_ptr, array_len);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual PeerIdentityVector GetTrackIdentity(int id) {
    // The vector is created as owner of the native result, so the caller should dispose it.
    PeerIdentityVector ret = new PeerIdentityVector(WebRtcSwigPINVOKE.AudioOutput_GetTrackIdentity(swigCPtr, id), true);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void Update() {
    WebRtcSwigPINVOKE.AudioOutput_Update(swigCPtr);
    if (WebRtcSwigPINVOKE.SWIGPendingException.Pending) throw WebRtcSwigPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
