/*
 * Prism pub/sub event with no payload, raised through the event aggregator.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class TerminalInitializedEvent : PubSubEvent
    {
        public TerminalInitializedEvent()
        {
        }
    }
}
