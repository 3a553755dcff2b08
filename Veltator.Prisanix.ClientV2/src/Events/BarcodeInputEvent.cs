/*
 * Prism event whose payload is a BarcodeInput value handed to each subscriber.
 */
using Veltator.Prisanix.ClientV2.Common;
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class BarcodeInputEvent : PubSubEvent<BarcodeInput>
    {
        public BarcodeInputEvent()
        {
        }
    }
}
