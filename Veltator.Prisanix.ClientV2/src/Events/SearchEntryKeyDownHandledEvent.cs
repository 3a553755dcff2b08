/*
 * Prism event whose payload is a VirtualKey handed to each subscriber.
 */
using Veltator.Prisanix.ClientV2.Models;
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class SearchEntryKeyDownHandledEvent : PubSubEvent<VirtualKey>
    {
        public SearchEntryKeyDownHandledEvent()
        {
        }
    }
}
