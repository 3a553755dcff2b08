/*
 * Prism event whose payload is a WindowSize value passed to each subscriber.
 */
using Veltator.Prisanix.ClientV2.Common;
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class WindowSizeChangedEvent : PubSubEvent<WindowSize>
    {
        public WindowSizeChangedEvent()
        {
        }
    }
}
