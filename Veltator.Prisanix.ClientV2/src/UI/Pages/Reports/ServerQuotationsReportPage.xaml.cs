namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    using Xamarin.Forms;

    public partial class ServerQuotationsReportPage : ContentPage
    {
        private sealed partial class ov
        {
            internal object LoadDataTemplate()
            {
                bool isPhone = Device.Idiom == TargetIdiom.Phone;
                Grid bindable = new Grid();
                // On phones the grid has 3 columns (date, number, amount); otherwise 7, where the
                // fourth is the star column that takes the remaining width for the customer.
                bindable.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString(isPhone ? "120,*,110" : "140,140,120,*,100,100,100");
                // Row 0 (38 units) holds the header texts and row 1 (2 units) holds the divider
                // line; the BoxView's height request matches that row.
                bindable.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("38,2");
                Label label = new Label();
                label.SetValue(Grid.ColumnProperty, 0);
                label.SetValue(View.MarginProperty, new Thickness(0.00));
                label.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                label.SetValue(Label.TextProperty, "Datum ponude");
                bindable.Children.Add(label);
                Label label2 = new Label();
                label2.SetValue(Grid.ColumnProperty, 1);
                label2.SetValue(View.MarginProperty, new Thickness(0.00));
                label2.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                label2.SetValue(Label.TextProperty, "Broj ponude");
                bindable.Children.Add(label2);
                Label label3 = new Label();
                label3.SetValue(Grid.ColumnProperty, 2);
                label3.SetValue(View.MarginProperty, new Thickness(0.00));
                // End alignment applies to both the label's placement and its text, so the amount
                // header lines up over right-aligned values.
                label3.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                label3.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("End"));
                label3.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                label3.SetValue(Label.TextProperty, "Iznos");
                bindable.Children.Add(label3);
                Label label4 = new Label();
                // On phones this header is hidden and parked in column 0, because columns 3 to 6
                // do not exist in the 3-column grid.
                label4.SetValue(Grid.ColumnProperty, isPhone ? 0 : 3);
                // The 30-unit left margin puts space between the amount column and the customer
                // header.
                label4.SetValue(View.MarginProperty, new Thickness(30.00, 0.00, 0.00, 0.00));
                label4.IsVisible = !isPhone;
                label4.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                label4.SetValue(Label.TextProperty, "Kupac");
                bindable.Children.Add(label4);
                Label label5 = new Label();
                label5.SetValue(Grid.ColumnProperty, isPhone ? 0 : 4);
                label5.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                label5.IsVisible = !isPhone;
                label5.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                // Columns 4 to 6 get empty headers but still take the shared style, so they keep
                // the same height and look as the other headers.
                label5.SetValue(Label.TextProperty, "");
                bindable.Children.Add(label5);
                Label label6 = new Label();
                label6.SetValue(Grid.ColumnProperty, isPhone ? 0 : 5);
                label6.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                label6.IsVisible = !isPhone;
                label6.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                label6.SetValue(Label.TextProperty, "");
                bindable.Children.Add(label6);
                Label label7 = new Label();
                label7.SetValue(Grid.ColumnProperty, isPhone ? 0 : 6);
                label7.SetValue(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
                label7.IsVisible = !isPhone;
                label7.SetDynamicResource(VisualElement.StyleProperty, "ReportHeaderLabel");
                label7.SetValue(Label.TextProperty, "");
                bindable.Children.Add(label7);
                BoxView boxView = new BoxView();
                boxView.SetValue(Grid.RowProperty, 1);
                // The span of 8 is one more than the 7 desktop columns; on phones it spans exactly
                // the 3 columns.
                boxView.SetValue(Grid.ColumnSpanProperty, isPhone ? 3 : 8);
                boxView.SetValue(VisualElement.BackgroundColorProperty, Color.LightGray);
                boxView.SetValue(VisualElement.HeightRequestProperty, 2.00);
                bindable.Children.Add(boxView);
                return bindable;
            }
        }
    }
}
