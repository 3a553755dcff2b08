// Stand-in for Xamarin.Essentials' Battery energy saver: its status (the payload of the app's
// energy saver event) and the event of its change; the host sets the status.
using System;

namespace Xamarin.Essentials
{
    public enum EnergySaverStatus
    {
        Unknown,
        On,
        Off
    }

    public static class Battery
    {
        private static EnergySaverStatus _energySaverStatus = EnergySaverStatus.Off;

        /// <summary>
        /// Set by the host; a change raises EnergySaverStatusChanged.
        /// </summary>
        public static EnergySaverStatus EnergySaverStatus
        {
            get => _energySaverStatus;
            set
            {
                if (value == _energySaverStatus)
                    return;
                _energySaverStatus = value;
                EnergySaverStatusChanged?.Invoke(null, new EnergySaverStatusChangedEventArgs(value));
            }
        }

        public static event EventHandler<EnergySaverStatusChangedEventArgs> EnergySaverStatusChanged;
    }

    public class EnergySaverStatusChangedEventArgs : EventArgs
    {
        public EnergySaverStatusChangedEventArgs(EnergySaverStatus energySaverStatus)
        {
            EnergySaverStatus = energySaverStatus;
        }

        public EnergySaverStatus EnergySaverStatus { get; }
    }
}
