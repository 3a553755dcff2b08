/*
 * Prism event whose payload is a single string passed to each subscriber.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ApplicationUpdateFailedEvent : PubSubEvent<string>
    {
        public ApplicationUpdateFailedEvent()
        {
        }
    }
}
