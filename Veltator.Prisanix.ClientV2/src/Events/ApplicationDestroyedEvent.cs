/*
 * Prism pub/sub event with no payload; subscribers run on each Publish().
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ApplicationDestroyedEvent : PubSubEvent
    {
        public ApplicationDestroyedEvent()
        {
        }
    }
}
