/*
 * Carries a bool; EventManager stores it in memory and the local database.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class SideMenuOpenChangeEvent : PubSubEvent<bool>
    {
        public SideMenuOpenChangeEvent()
        {
        }
    }
}
