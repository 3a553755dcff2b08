// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.Input.RadDateTimePicker and
// PickerPopupSelectorSettings: a templated view holding the picked Date, the templates it shows
// the date or its placeholder with, and the settings of its selector popup.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadDateTimePicker : TemplatedView
    {
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(RadDateTimePicker), null, BindingMode.TwoWay);

        public DateTime? Date
        {
            get { return (DateTime?)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public PickerPopupSelectorSettings SelectorSettings { get; set; }

        public ControlTemplate DisplayTemplate { get; set; }

        public ControlTemplate PlaceholderTemplate { get; set; }
    }

    public class PickerPopupSelectorSettings : BindableObject
    {
        public ControlTemplate HeaderTemplate { get; set; }

        public ControlTemplate FooterTemplate { get; set; }
    }
}
