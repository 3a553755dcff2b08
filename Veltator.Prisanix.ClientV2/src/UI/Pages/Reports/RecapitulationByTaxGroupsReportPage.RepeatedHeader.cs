/*
 * Builds the repeated header row for the tax-group recapitulation report as a data template of a
 * three-column grid, with the labels "Porez", "Iznos" and "Osnovica" above a light gray separator.
 * Each label's style is resolved by key, first from the page's resources and then from the
 * application's.
 */
namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    using System.Collections.Generic;

    using Xamarin.Forms;

    public partial class RecapitulationByTaxGroupsReportPage : ContentPage
    {
        private const string ReportHeaderLabelStyleKey = "ReportHeaderLabel";

        private DataTemplate CreateTaxGroupsHeaderTemplate()
        {
            // The factory runs on every instantiation of the template, so each use gets its own
            // grid, and FindStyle is called at that point rather than here.
            return new DataTemplate(() =>
            {
                // The star column takes the leftover width beside two fixed 120-unit columns; row
                // 0 (38 high) holds the labels and row 1 (2 high) holds the separator.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 120 },
                        new ColumnDefinition { Width = 120 }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = 38 },
                        new RowDefinition { Height = 2 }
                    }
                };

                var taxLabel = new Label
                {
                    Style = FindStyle(ReportHeaderLabelStyleKey),
                    Text = "Porez"
                };
                Grid.SetColumn(taxLabel, 0);
                grid.Children.Add(taxLabel);

                // End alignment right-aligns the header within its column.
                var amountLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    Style = FindStyle(ReportHeaderLabelStyleKey),
                    Text = "Iznos"
                };
                Grid.SetColumn(amountLabel, 1);
                grid.Children.Add(amountLabel);

                var baseLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    Style = FindStyle(ReportHeaderLabelStyleKey),
                    Text = "Osnovica"
                };
                Grid.SetColumn(baseLabel, 2);
                grid.Children.Add(baseLabel);

                var separator = new BoxView
                {
                    BackgroundColor = Color.LightGray,
                    HeightRequest = 2d
                };
                Grid.SetRow(separator, 1);
                // Spanning all three columns makes the line run the full width under the labels.
                Grid.SetColumnSpan(separator, 3);
                grid.Children.Add(separator);

                return grid;
            });
        }

        /// <summary>
        /// Page resources win over application resources; the cast throws if the value under the
        /// key is not a Style.
        /// </summary>
        private Style FindStyle(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return (Style)value;
            }

            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return (Style)value;
            }

            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
    }
}
