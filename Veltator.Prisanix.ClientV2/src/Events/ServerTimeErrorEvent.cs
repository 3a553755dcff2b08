/*
 * Carries a tuple of nullable server time, nullable local time and a validity flag.
 */
using System;
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ServerTimeErrorEvent : PubSubEvent<(DateTimeOffset? serverTime, DateTimeOffset? localTime, Boolean isValid)>
    {
        public ServerTimeErrorEvent()
        {
        }
    }
}
