/*
 * Prism event whose payload is a single Int32 value for its subscribers.
 */
using System;
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class PerformFocusEvent : PubSubEvent<Int32>
    {
        public PerformFocusEvent()
        {
        }
    }
}
