/*
 * Carries a bool; EventManager subscribes to it, but its handler does nothing.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class TerminalEnabledEvent : PubSubEvent<bool>
    {
        public TerminalEnabledEvent()
        {
        }
    }
}
