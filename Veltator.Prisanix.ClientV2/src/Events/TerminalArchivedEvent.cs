/*
 * Prism event carrying a single bool value to each subscriber on publish.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class TerminalArchivedEvent : PubSubEvent<bool>
    {
        public TerminalArchivedEvent()
        {
        }
    }
}
