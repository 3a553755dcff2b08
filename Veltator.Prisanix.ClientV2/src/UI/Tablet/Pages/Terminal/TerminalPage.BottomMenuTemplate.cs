/*
 * Builds the row template for the tablet terminal's quick menu list. Each row is a ViewCell
 * holding a two-column grid, with a bound icon on the left and bound text on the right. The
 * label's style and colour come from a lookup that checks the page's own resources before the
 * application's.
 */
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.UI.Pages.Terminal;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Tablet.Pages.Terminal
{
    public partial class TerminalPage : ContentPage
    {
        private DataTemplate CreateQuickMenuItemTemplate()
        {
            // The factory runs once per row, so each row gets its own grid, image and label.
            // Bindings resolve against the row's BindingContext by the property names ImageSource
            // and Text.
            return new DataTemplate(() =>
            {
                // The fixed 50-unit first column centres the 30x30 icon, and the star column takes
                // the remaining width for the text.
                var grid = new Grid
                {
                    Margin = new Thickness(7, 0, 0, 0),
                    Padding = new Thickness(0),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(50) },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                var image = new Image
                {
                    Margin = new Thickness(0, 9, 0, 0),
                    HeightRequest = 30,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(image, 0);
                image.SetBinding(Image.SourceProperty, nameof(QuickMenuItem.ImageSource));
                grid.Children.Add(image);

                var label = new Label
                {
                    Style = (Style)GetStaticResource("LabelTablet"),
                    TextColor = (Color)GetStaticResource("Droid_DefaultTextColor"),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(label, 1);
                label.SetBinding(Label.TextProperty, nameof(QuickMenuItem.Text));
                grid.Children.Add(label);

                return new ViewCell { View = grid };
            });
        }

        private object GetStaticResource(string key)
        {
            // Page-level resources win over application ones. A key found in neither makes the
            // application indexer throw instead of returning null.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
