/*
 * Prism event whose payload is a single string passed to subscribers.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class SubscriptionExpiryMessageChangedEvent : PubSubEvent<string>
    {
    }
}
