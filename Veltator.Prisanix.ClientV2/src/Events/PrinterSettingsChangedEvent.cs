/*
 * Payload-free event; EventManager subscribes with a handler that does nothing.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class PrinterSettingsChangedEvent : PubSubEvent
    {
        public PrinterSettingsChangedEvent()
        {
        }
    }
}
