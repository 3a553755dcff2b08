/*
 * Payload-free event; EventManager responds by opening the AdvancedOptionsDialog through the
 * dialog service.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ShowAdvancedOptionsEvent : PubSubEvent
    {
    }
}
