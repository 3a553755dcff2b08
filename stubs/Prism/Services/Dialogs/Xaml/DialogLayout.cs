// Stand-in for Prism.Forms' Prism.Services.Dialogs.Xaml.DialogLayout: the attached properties a
// dialog view sets for its host (size relative to the page, mask, closing on a background tap).
// The getters of the properties set from XAML give XamlC their types.
using Xamarin.Forms;

namespace Prism.Services.Dialogs.Xaml
{
    public static class DialogLayout
    {
        public static readonly BindableProperty RelativeWidthRequestProperty =
            BindableProperty.CreateAttached("RelativeWidthRequest", typeof(double?), typeof(DialogLayout), null);

        public static readonly BindableProperty RelativeHeightRequestProperty =
            BindableProperty.CreateAttached("RelativeHeightRequest", typeof(double?), typeof(DialogLayout), null);

        public static readonly BindableProperty UseMaskProperty =
            BindableProperty.CreateAttached("UseMask", typeof(bool?), typeof(DialogLayout), null);

        public static readonly BindableProperty CloseOnBackgroundTappedProperty =
            BindableProperty.CreateAttached("CloseOnBackgroundTapped", typeof(bool?), typeof(DialogLayout), null);

        public static readonly BindableProperty MaskProperty =
            BindableProperty.CreateAttached("Mask", typeof(View), typeof(DialogLayout), null);

        public static readonly BindableProperty MaskStyleProperty =
            BindableProperty.CreateAttached("MaskStyle", typeof(Style), typeof(DialogLayout), null);

        /// <summary>
        /// Only getters are defined here, while Prism.Forms' DialogLayout also offers a matching
        /// static Set method for each of these attached properties.
        /// </summary>
        public static double? GetRelativeWidthRequest(BindableObject bindable) => (double?)bindable.GetValue(RelativeWidthRequestProperty);

        public static double? GetRelativeHeightRequest(BindableObject bindable) => (double?)bindable.GetValue(RelativeHeightRequestProperty);

        public static bool? GetUseMask(BindableObject bindable) => (bool?)bindable.GetValue(UseMaskProperty);

        public static bool? GetCloseOnBackgroundTapped(BindableObject bindable) => (bool?)bindable.GetValue(CloseOnBackgroundTappedProperty);

        public static View GetMask(BindableObject bindable) => (View)bindable.GetValue(MaskProperty);

        public static Style GetMaskStyle(BindableObject bindable) => (Style)bindable.GetValue(MaskStyleProperty);
    }
}
