/*
 * Carries a SyncResult; EventManager maps success and failure results onto network status.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class SyncEvent : PubSubEvent<SyncResult>
    {
        public SyncEvent()
        {
        }
    }
}
