/*
 * Carries a table name; SpecialOfferManager reloads when Items or SpecialOffers finish.
 */
using System;
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class SyncTableFinishedEvent : PubSubEvent<String>
    {
        public SyncTableFinishedEvent()
        {
        }
    }
}
