/*
 * Carries an Xamarin.Essentials EnergySaverStatus; EventManager republishes the battery's energy
 * saver changes.
 */
using Prism.Events;
using Xamarin.Essentials;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class EnergySaverStatusChangedEvent : PubSubEvent<EnergySaverStatus>
    {
        public EnergySaverStatusChangedEvent()
        {
        }
    }
}
