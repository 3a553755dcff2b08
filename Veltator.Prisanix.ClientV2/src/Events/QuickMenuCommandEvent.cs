/*
 * Prism pub/sub event with no payload and an empty constructor.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class QuickMenuCommandEvent : PubSubEvent
    {
        public QuickMenuCommandEvent() { }
    }
}
