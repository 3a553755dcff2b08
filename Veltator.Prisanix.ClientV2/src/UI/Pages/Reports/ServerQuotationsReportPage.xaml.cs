/*
 * Builds the column header for a quotations report in code, as a two-row grid. The first row holds
 * the title labels and the second a thin gray divider. The device idiom is read once and decides
 * the column set, where each label sits, which labels show, and how far the divider spans. On
 * phones only the date, number and amount titles are visible. Every label takes its look from the
 * "ReportHeaderLabel" dynamic resource.
 */
namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    using Xamarin.Forms;

    public partial class ServerQuotationsReportPage : ContentPage
    {
        private sealed partial class HeaderTemplateLoader
        {
            /// <summary>
            /// Builds a new grid and all its labels on every call, so no views are shared between
            /// calls, and returns it typed as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Any idiom other than phone, tablet or desktop alike, takes the seven-column
                // layout.
                bool isPhone = Device.Idiom == TargetIdiom.Phone;
                Grid grid = new Grid();
                // For example, a phone gets widths 120, star and 110, where the star column takes
                // whatever width is left. Other devices get seven columns, with the star in the
                // fourth one.
                grid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString(isPhone ? "120,*,110" : "140,140,120,*,100,100,100");
                // Row 0 is 38 units high for the titles and row 1 is 2 units high for the divider.
                grid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("38,2");
                Label dateHeader = new Label();
                dateHeader.SetValue(Grid.ColumnProperty, 0);
                dateHeader.SetValue(View.MarginProperty, new Thickness(0.00));
                // Because the style is a dynamic resource, it follows any later change to that
                // resource key.
                dateHeader.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                dateHeader.SetValue(Label.TextProperty, "Datum ponude");
                grid.Children.Add(dateHeader);
                Label numberHeader = new Label();
                numberHeader.SetValue(Grid.ColumnProperty, 1);
                numberHeader.SetValue(View.MarginProperty, new Thickness(0.00));
                numberHeader.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                numberHeader.SetValue(Label.TextProperty, "Broj ponude");
                grid.Children.Add(numberHeader);
                Label amountHeader = new Label();
                amountHeader.SetValue(Grid.ColumnProperty, 2);
                amountHeader.SetValue(View.MarginProperty, new Thickness(0.00));
                // The label is pushed to the end of its cell and its text is aligned to the end,
                // so the amount title lines up with right-aligned numbers below it.
                amountHeader.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                amountHeader.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("End"));
                amountHeader.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                amountHeader.SetValue(Label.TextProperty, "Iznos");
                grid.Children.Add(amountHeader);
                Label customerHeader = new Label();
                // On a phone this label is stacked in column 0 under the date title but hidden, so
                // only the date shows there.
                customerHeader.SetValue(Grid.ColumnProperty, isPhone ? 0 : 3);
                // A 30-unit left margin keeps the customer title clear of the amount column.
                customerHeader.SetValue(View.MarginProperty, new Thickness(30.00, 0.00, 0.00, 0.00));
                customerHeader.IsVisible = !isPhone;
                customerHeader.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                customerHeader.SetValue(Label.TextProperty, "Kupac");
                grid.Children.Add(customerHeader);
                // These three blank, styled labels sit over the last three 100-wide columns; on
                // phones they are hidden like the customer title.
                Label emptyHeader4 = new Label();
                emptyHeader4.SetValue(Grid.ColumnProperty, isPhone ? 0 : 4);
                emptyHeader4.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                emptyHeader4.IsVisible = !isPhone;
                emptyHeader4.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                emptyHeader4.SetValue(Label.TextProperty, "");
                grid.Children.Add(emptyHeader4);
                Label emptyHeader5 = new Label();
                emptyHeader5.SetValue(Grid.ColumnProperty, isPhone ? 0 : 5);
                emptyHeader5.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                emptyHeader5.IsVisible = !isPhone;
                emptyHeader5.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                emptyHeader5.SetValue(Label.TextProperty, "");
                grid.Children.Add(emptyHeader5);
                Label emptyHeader6 = new Label();
                emptyHeader6.SetValue(Grid.ColumnProperty, isPhone ? 0 : 6);
                emptyHeader6.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                emptyHeader6.IsVisible = !isPhone;
                emptyHeader6.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                emptyHeader6.SetValue(Label.TextProperty, "");
                grid.Children.Add(emptyHeader6);
                BoxView boxView = new BoxView();
                boxView.SetValue(Grid.RowProperty, 1);
                // The divider sits in row 1, under the titles.
                boxView.SetValue(Grid.ColumnSpanProperty, isPhone ? 3 : 8);
                boxView.SetValue(VisualElement.BackgroundColorProperty, Color.LightGray);
                // A height request of 2 matches the 2-unit height of row 1.
                boxView.SetValue(VisualElement.HeightRequestProperty, 2.00);
                grid.Children.Add(boxView);
                return grid;
            }
        }
    }
}
