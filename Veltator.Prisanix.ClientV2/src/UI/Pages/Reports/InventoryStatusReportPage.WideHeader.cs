/*
 * Builds the header row of the inventory report table as a Xamarin.Forms DataTemplate.
 * CreateHeaderTemplate lays out a four-column, two-row grid, fills the first row with labels from
 * CreateHeaderLabel, and draws a gray separator across the second row. Each label's style comes
 * from GetReportHeaderStyle, which checks the page's resources before the application's.
 */
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    /// <summary>
    /// Page for viewing inventory status report.
    /// </summary>
    public partial class InventoryStatusReportPage : ContentPage
    {
        #region Templates

        /// <summary>
        /// Create template for the header row of the report table.
        /// </summary>
        private DataTemplate CreateHeaderTemplate()
        {
            // The factory runs each time the template is instantiated, so every header gets its
            // own new views rather than sharing one grid.
            return new DataTemplate(() =>
            {
                // Columns are 140 wide, the remaining space (star), 80 and 120; row 0 is 38 high
                // for the labels, row 1 is 2 high for the separator.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(140) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(80) },
                        new ColumnDefinition { Width = new GridLength(120) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(38) },
                        new RowDefinition { Height = new GridLength(2) }
                    }
                };

                // Labels get no row set, so they stay in row 0.
                grid.Children.Add(CreateHeaderLabel("Šifra", 0));
                grid.Children.Add(CreateHeaderLabel("Naziv", 1));

                var unitLabel = CreateHeaderLabel("J.mj.", 2);
                unitLabel.HorizontalTextAlignment = TextAlignment.Center;
                grid.Children.Add(unitLabel);

                var totalLabel = CreateHeaderLabel("Ukupno", 3);
                // End pushes the label to the right edge of its 120-wide column, while the unit
                // label is centered instead.
                totalLabel.HorizontalOptions = LayoutOptions.End;
                grid.Children.Add(totalLabel);

                var separator = new BoxView
                {
                    BackgroundColor = Color.LightGray,
                    HeightRequest = 2d
                };
                Grid.SetRow(separator, 1);
                // Spanning all four columns draws the line under the full header width.
                Grid.SetColumnSpan(separator, 4);
                grid.Children.Add(separator);

                return grid;
            });
        }

        /// <summary>
        /// Create label for a header column.
        /// </summary>
        /// <param name="text">Label text.</param>
        /// <param name="column">Grid column.</param>
        private Label CreateHeaderLabel(string text, int column)
        {
            var label = new Label
            {
                Style = GetReportHeaderStyle(),
                Text = text
            };
            Grid.SetColumn(label, column);
            return label;
        }

        /// <summary>
        /// Find style used for report header labels.
        /// </summary>
        private Style GetReportHeaderStyle()
        {
            object value;
            // A page-level style under this key takes precedence over an application-level one.
            if (Resources != null && Resources.TryGetValue("ReportHeaderLabel", out value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue("ReportHeaderLabel", out value))
                return value as Style;
            // A null Style leaves the header labels with default appearance.
            return null;
        }

        #endregion
    }
}
