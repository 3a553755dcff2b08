/*
 * Carries an int that EventManager writes to LocalAppSettings.NumberOfTables in memory.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class TableSettingsChangedEvent : PubSubEvent<int>
    {
    }
}
