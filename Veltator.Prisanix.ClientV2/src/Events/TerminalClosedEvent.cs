/*
 * Payload-free Prism event delivered through the shared aggregator to its subscribers.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class TerminalClosedEvent : PubSubEvent
    {
        public TerminalClosedEvent()
        {
        }
    }
}
