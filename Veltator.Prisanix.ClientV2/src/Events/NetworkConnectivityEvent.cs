/*
 * Carries a NetworkStatus; EventManager publishes it from sync results and stores it.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class NetworkConnectivityEvent : PubSubEvent<Helpers.NetworkStatus>
    {
        public NetworkConnectivityEvent()
        {
        }
    }
}
