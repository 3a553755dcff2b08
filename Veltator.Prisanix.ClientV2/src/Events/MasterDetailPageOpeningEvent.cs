/*
 * Prism pub/sub event with no payload, declared without an explicit constructor.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class MasterDetailPageOpeningEvent : PubSubEvent
    {
    }
}
