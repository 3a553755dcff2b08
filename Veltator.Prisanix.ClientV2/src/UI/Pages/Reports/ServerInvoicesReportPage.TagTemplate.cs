/*
 * Builds a data template that shows each tag item as a compact row: a thin grey bar on the left,
 * then small grey text bound to the item itself, on a background tinted by runtime platform.
 */
using Veltator.Prisanix.ClientV2.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    public partial class ServerInvoicesReportPage : ContentPage
    {
        private DataTemplate CreateTagItemTemplate()
        {
            // The factory runs for each view the template creates, so every item gets its own
            // label and layout, and none are shared.
            return new DataTemplate(() =>
            {
                var label = new Label() {
                    Margin = new Thickness(6, 0, 6, 0),
                    Padding = new Thickness(0),
                    FontSize = 11,
                    TextColor = Color.FromHex("#777777")
                };
                // The path "." binds to the item itself, so the tag's string form becomes the
                // label text.
                label.SetBinding(Label.TextProperty, ".");

                // Android and UWP get light grey backgrounds, and every other platform keeps
                // Color.Default.
                return new StackLayout() {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    BackgroundColor = Device.RuntimePlatform == Device.Android
                        ? Color.FromHex("#f8f8f8")
                        : Device.RuntimePlatform == Device.UWP
                            ? Color.FromHex("#f4f4f4")
                            : Color.Default,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Children = {
                        new BoxView() {
                            // The 3-unit-wide bar fills the row's height, which draws a stripe
                            // beside the text.
                            BackgroundColor = Color.FromHex("#cccccc"),
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            WidthRequest = 3
                        },
                        label
                    }
                };
            });
        }
    }
}
