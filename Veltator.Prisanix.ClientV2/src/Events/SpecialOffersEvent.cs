/*
 * Payload-free event; SpecialOfferManager publishes it after every special offer recomputation.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class SpecialOffersEvent : PubSubEvent
    {
    }
}
