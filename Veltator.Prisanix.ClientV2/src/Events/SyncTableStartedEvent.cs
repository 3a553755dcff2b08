/*
 * Prism event carrying a table name string; EventManager's handler is empty.
 */
using System;
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class SyncTableStartedEvent : PubSubEvent<String>
    {
        public SyncTableStartedEvent()
        {
        }
    }
}
