/*
 * Payload-free Prism event declared without an explicit constructor for its subscribers.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class TerminalListChangedEvent : PubSubEvent
    {
    }
}
