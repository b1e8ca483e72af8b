/*
 * Pairs a message buffer with a flag that tells whether it belongs to the reliable channel.
 */
namespace Braterel.Awrtc.Base
{
    public class DcMessageEvent
    {
        public bool reliable;
        public MessageDataBuffer buffer;

        public DcMessageEvent(bool reliable, MessageDataBuffer buffer)
        {
            this.reliable = reliable;
            this.buffer = buffer;
        }
    }
}
