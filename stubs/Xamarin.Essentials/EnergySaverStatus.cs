// Stand-in for Xamarin.Essentials' EnergySaverStatus, the payload of the app's energy saver event.
namespace Xamarin.Essentials
{
    public enum EnergySaverStatus
    {
        Unknown,
        On,
        Off
    }
}
