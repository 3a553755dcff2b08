/*
 * Carries a VirtualKey; EventManager subscribes to it, but its key handler is empty.
 */
using Veltator.Prisanix.ClientV2.Models;
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class WindowsKeyDownEvent : PubSubEvent<VirtualKey>
    {
        public WindowsKeyDownEvent()
        {
        }
    }
}
