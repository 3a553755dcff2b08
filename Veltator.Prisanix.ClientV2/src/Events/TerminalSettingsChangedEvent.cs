/*
 * Payload-free event; EventManager subscribes to it with a handler that does nothing.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class TerminalSettingsChangedEvent : PubSubEvent
    {
    }
}
