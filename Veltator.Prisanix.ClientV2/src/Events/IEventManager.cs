/*
 * Declares one parameterless void method, MonitorEvents, for event monitoring.
 */
namespace Veltator.Prisanix.ClientV2.Events
{
    public interface IEventManager
    {
        void MonitorEvents();
    }
}
