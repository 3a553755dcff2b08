/*
 * Builds the row layout for a quotations list in code. Each row is a grid of labels bound to the
 * row item, plus invoice, storno and print buttons whose commands come from the page's view model.
 * A tap anywhere on the row goes to a selection command. Styles and converters are found through
 * LookupResource, first in the page's resources and then in the application's. The finished grid
 * is wrapped in a ListViewTemplateCell and returned as object.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    public partial class ServerQuotationsReportPage : ContentPage
    {
        /// <summary>
        /// Bindings without an explicit source resolve against the cell's binding context. Only the
        /// command bindings and the two print bindings look elsewhere.
        /// </summary>
        object LoadDataTemplate()
        {
            bool isPhone = Device.Idiom == TargetIdiom.Phone;

            // Phones get three columns (120, star, 110) and other idioms get seven. On a phone the
            // customer label and the button hosts are placed in column 0, on top of the time
            // label, and only some of them are hidden there.
            var grid = new Grid
            {
                ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter()
                    .ConvertFromInvariantString(isPhone ? "120,*,110" : "140,140,120,*,100,100,100"),
            };
            // Only Android (50) and UWP (40) get a fixed single row height. On other platforms
            // RowDefinitions is left untouched.
            string rowHeight = Device.RuntimePlatform == Device.Android ? "50"
                : Device.RuntimePlatform == Device.UWP ? "40"
                : null;
            if (rowHeight != null)
                grid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString(rowHeight);

            var tap = new TapGestureRecognizer();
            // With source set to this, the path starts at the page, so "BindingContext.X" reads
            // the command from the page's view model. The "." parameter passes the row item
            // itself.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ItemSelectionCommand", source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(tap);

            var sentMarker = new BoxView
            {
                Margin = new Thickness(0, 10, 15, 10),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 3,
            };
            Grid.SetColumn(sentMarker, 0);
            // The whole row item goes to the converter, which picks the marker colour. If the key
            // is found nowhere, LookupResource returns null and the cast leaves the binding
            // without a converter.
            sentMarker.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding(".", converter: (IValueConverter)LookupResource("QuotationIsSentToServerConverter")));
            grid.Children.Add(sentMarker);

            var insertTimeLabel = new Label
            {
                Style = (Style)LookupResource("ReportLabel"),
            };
            Grid.SetColumn(insertTimeLabel, 0);
            // The date shows day and month without leading zeros, followed by a 24-hour time.
            insertTimeLabel.SetBinding(Label.TextProperty, new Binding("InsertTime", stringFormat: "{0:d.M.yyyy. HH:mm}"));
            insertTimeLabel.SetBinding(Label.TextColorProperty,
                new Binding(".", converter: (IValueConverter)LookupResource("QuotationColorConverter")));
            grid.Children.Add(insertTimeLabel);

            var numberLabel = new Label
            {
                Style = (Style)LookupResource("ReportLabel"),
            };
            Grid.SetColumn(numberLabel, 1);
            numberLabel.SetBinding(Label.TextProperty, new Binding("QuotationNumberFormatted"));
            numberLabel.SetBinding(Label.TextColorProperty,
                new Binding(".", converter: (IValueConverter)LookupResource("QuotationColorConverter")));
            grid.Children.Add(numberLabel);

            var totalLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)LookupResource("ReportLabel"),
            };
            Grid.SetColumn(totalLabel, 2);
            // The "C" format uses the current culture's currency symbol and decimals.
            totalLabel.SetBinding(Label.TextProperty, new Binding("TotalAmount", stringFormat: "{0:C}"));
            totalLabel.SetBinding(Label.TextColorProperty,
                new Binding(".", converter: (IValueConverter)LookupResource("QuotationColorConverter")));
            grid.Children.Add(totalLabel);

            var customerLabel = new Label
            {
                Margin = new Thickness(30, 0, 0, 0),
                IsVisible = !isPhone,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)LookupResource("ReportLabel"),
            };
            Grid.SetColumn(customerLabel, isPhone ? 0 : 3);
            customerLabel.SetBinding(Label.TextProperty, new Binding("CustomerString"));
            customerLabel.SetBinding(Label.TextColorProperty,
                new Binding(".", converter: (IValueConverter)LookupResource("QuotationColorConverter")));
            grid.Children.Add(customerLabel);

            var invoiceButton = new CustomButton
            {
                BackgroundColor = Color.LightGreen,
            };
            // ButtonType is set only for Android and UWP. Other platforms keep the control's
            // default.
            if (Device.RuntimePlatform == Device.Android)
                invoiceButton.ButtonType = CustomButtonType.PrimeButton;
            else if (Device.RuntimePlatform == Device.UWP)
                invoiceButton.ButtonType = CustomButtonType.GreenButton;
            invoiceButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CreateInvoiceFromQuotationCommand", source: this));
            invoiceButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            // The style is assigned after BackgroundColor and before TextColor. Both are local
            // values, so they take precedence over any setters in the style.
            invoiceButton.Style = (Style)LookupResource("ReportGridDangerButton");
            invoiceButton.Text = "Račun";
            invoiceButton.TextColor = Color.DarkGreen;
            var invoiceHost = new ContentView();
            // Visibility is bound on the host, not the button, and CanShowInvoiceButton is read
            // from the row item.
            Grid.SetColumn(invoiceHost, isPhone ? 0 : 4);
            invoiceHost.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanShowInvoiceButton"));
            invoiceHost.Content = invoiceButton;
            grid.Children.Add(invoiceHost);

            var stornoButton = new CustomButton
            {
                BackgroundColor = new Color(0.8941176533699036, 0.2235294133424759, 0.2235294133424759, 1),
                ButtonType = CustomButtonType.RedButton,
            };
            stornoButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.QuotationStornoDialogCommand", source: this));
            stornoButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            stornoButton.Style = (Style)LookupResource("ReportGridButton");
            stornoButton.Text = "Storno";
            var stornoHost = new ContentView();
            Grid.SetColumn(stornoHost, isPhone ? 0 : 5);
            stornoHost.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanShowStornoButton"));
            stornoHost.Content = stornoButton;
            grid.Children.Add(stornoHost);

            var printButton = new CustomButton
            {
                ButtonType = CustomButtonType.PrimeButton,
            };
            printButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.PrintItemCommand", source: this));
            printButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            // FindAncestorBindingContext walks up to the nearest ancestor whose binding context is
            // a ServerQuotationsReportPageViewModel. CanPrint and PrintButtonText therefore come
            // from the page's view model, not the row.
            printButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanPrint",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ServerQuotationsReportPageViewModel))));
            printButton.Style = (Style)LookupResource("ReportGridButton");
            printButton.SetBinding(Button.TextProperty, new Binding("PrintButtonText",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ServerQuotationsReportPageViewModel))));
            // On phones the host stays hidden whatever CanPrint says, because the button's own
            // binding cannot make its parent visible.
            var printHost = new ContentView
            {
                IsVisible = !isPhone,
            };
            Grid.SetColumn(printHost, isPhone ? 0 : 6);
            printHost.Content = printButton;
            grid.Children.Add(printHost);

            return new ListViewTemplateCell
            {
                View = grid,
            };
        }

        /// <summary>
        /// Returns the first match for the key: page resources first, then application resources,
        /// otherwise null. Callers cast the result directly, so a wrongly typed resource throws at
        /// the cast.
        /// </summary>
        object LookupResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The assignment is needed because the null-conditional call may be skipped, leaving
            // the out variable unassigned. It also makes the result null when no application or
            // application resources exist.
            value = null;
            Application.Current?.Resources?.TryGetValue(key, out value);
            return value;
        }
    }
}
