using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Behaviors
{
    /// <summary>
    /// Marks a button that a phone acknowledges with a short vibration when pressed. The
    /// vibration is the device's: the Windows desktop that this program runs on has none.
    /// </summary>
    public static class HapticFeedbackBehavior
    {
        public static readonly BindableProperty HapticFeedbackOnPressProperty =
            BindableProperty.CreateAttached("HapticFeedbackOnPress", typeof(bool), typeof(HapticFeedbackBehavior), false);

        public static bool GetHapticFeedbackOnPress(BindableObject view)
        {
            return (bool)view.GetValue(HapticFeedbackOnPressProperty);
        }

        public static void SetHapticFeedbackOnPress(BindableObject view, bool value)
        {
            view.SetValue(HapticFeedbackOnPressProperty, value);
        }
    }
}
