/*
 * Payload-free Prism event; each publish notifies every current subscriber.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class PrinterDeviceConnectedEvent : PubSubEvent
    {
        public PrinterDeviceConnectedEvent()
        {
        }
    }
}
