/*
 * Builds the phone header row for the inventory status report as a reusable template: a
 * three-column grid with name, unit and total labels above a thin gray separator line. Label
 * styles come from FindResourceStyle, which checks the page's resources before the application's.
 */
using Veltator.Prisanix.ClientV2.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryStatusReportPage : ContentPage
    {
        /// <summary>
        /// The factory lambda runs each time the template is instantiated, so every header gets its
        /// own new grid and labels rather than sharing views.
        /// </summary>
        private DataTemplate CreateReportHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // The name column takes whatever width the two fixed 100-unit columns leave; on a
                // 360-wide row it gets 160. Row 0 holds the labels, row 1 the separator.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 100 },
                        new ColumnDefinition { Width = 100 }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = 38 },
                        new RowDefinition { Height = 2 }
                    }
                };

                var nameLabel = new Label
                {
                    Style = FindResourceStyle("ReportHeaderLabel"),
                    Text = "Naziv"
                };
                Grid.SetColumn(nameLabel, 0);
                grid.Children.Add(nameLabel);

                var unitLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = FindResourceStyle("ReportHeaderLabel"),
                    Text = "J.mj."
                };
                Grid.SetColumn(unitLabel, 1);
                grid.Children.Add(unitLabel);

                var totalLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    Style = FindResourceStyle("ReportHeaderLabel"),
                    Text = "Ukupno"
                };
                Grid.SetColumn(totalLabel, 2);
                grid.Children.Add(totalLabel);

                var separator = new BoxView
                {
                    BackgroundColor = Color.LightGray,
                    HeightRequest = 2d
                };
                Grid.SetRow(separator, 1);
                // Spanning all three columns makes the separator run the full row width instead of
                // only under the name column.
                Grid.SetColumnSpan(separator, 3);
                grid.Children.Add(separator);

                return grid;
            });
        }

        /// <summary>
        /// Returns null when neither dictionary has the key or when the stored value is not a
        /// Style, since `as` yields null; the label then keeps its default look.
        /// </summary>
        private Style FindResourceStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;

            // Page resources win over application resources for the same key.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;

            return null;
        }
    }
}
