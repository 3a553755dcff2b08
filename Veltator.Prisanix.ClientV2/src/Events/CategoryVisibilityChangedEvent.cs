/*
 * Prism event carrying a single bool to its subscribers on each publish.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class CategoryVisibilityChangedEvent : PubSubEvent<bool>
    {
        public CategoryVisibilityChangedEvent()
        {
        }
    }
}
