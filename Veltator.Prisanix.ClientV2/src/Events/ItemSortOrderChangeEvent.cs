/*
 * Carries a sort order string; EventManager stores it and saves it locally.
 */
using System;
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ItemSortOrderChangeEvent : PubSubEvent<String>
    {
        public ItemSortOrderChangeEvent()
        {
        }
    }
}
