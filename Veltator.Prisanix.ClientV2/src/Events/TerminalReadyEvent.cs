/*
 * Prism pub/sub event with no payload, notifying subscribers on each publish.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class TerminalReadyEvent : PubSubEvent
    {
        public TerminalReadyEvent()
        {
        }
    }
}
