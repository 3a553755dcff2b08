using Veltator.Prisanix.ClientV2.Common;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Renderers
{
    /// <summary>
    /// A button whose look the platform renderer takes from ButtonType. ShowImage says whether
    /// the renderer shows the ImageSource, ExtraLeftPadding how far it moves the content right.
    /// </summary>
    public class CustomButton : Button
    {
        public static readonly BindableProperty ButtonTypeProperty =
            BindableProperty.Create(nameof(ButtonType), typeof(CustomButtonType), typeof(CustomButton), CustomButtonType.Default);

        public static readonly BindableProperty ShowImageProperty =
            BindableProperty.Create(nameof(ShowImage), typeof(bool), typeof(CustomButton), false);

        public static readonly BindableProperty ExtraLeftPaddingProperty =
            BindableProperty.Create(nameof(ExtraLeftPadding), typeof(int), typeof(CustomButton), 0);

        public CustomButtonType ButtonType
        {
            get => (CustomButtonType)GetValue(ButtonTypeProperty);
            set => SetValue(ButtonTypeProperty, value);
        }

        public bool ShowImage
        {
            get => (bool)GetValue(ShowImageProperty);
            set => SetValue(ShowImageProperty, value);
        }

        public int ExtraLeftPadding
        {
            get => (int)GetValue(ExtraLeftPaddingProperty);
            set => SetValue(ExtraLeftPaddingProperty, value);
        }
    }
}
