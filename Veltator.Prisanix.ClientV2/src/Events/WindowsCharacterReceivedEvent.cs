/*
 * Prism event carrying a single Char to its subscribers on each publish.
 */
using System;
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class WindowsCharacterReceivedEvent : PubSubEvent<Char>
    {
        public WindowsCharacterReceivedEvent()
        {
        }
    }
}
