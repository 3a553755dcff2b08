/*
 * Builds the rows of a terminal closures list in code, choosing column widths, row height and
 * column placement from the device idiom and runtime platform. Each row shows a closure's time,
 * user name and total amount, plus a print button on devices other than phones. Tapping a row or
 * pressing print runs commands taken from the page's own binding context, with the row's item as
 * the parameter. Resources are looked up on the page first and then on the application.
 */
using Xamarin.Forms;

using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.UI.Renderers;

using Telerik.XamarinForms.DataControls.ListView;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    public partial class TerminalClosuresReportPage : ContentPage
    {
        public TerminalClosuresReportPage()
        {
            InitializeComponent();
            // DataTemplate calls this factory for each cell it needs, so every row gets its own
            // grid, labels and bindings. It must come after InitializeComponent, which creates
            // closureList.
            closureList.ItemTemplate = new DataTemplate(CreateTerminalClosureCell);
        }

        private ListViewTemplateCell CreateTerminalClosureCell()
        {
            var grid = new Grid();
            // Phones get three columns, with the middle one taking the remaining width. Other
            // idioms get four columns, with the last one, which holds the print button, taking the
            // rest.
            grid.ColumnDefinitions = Device.Idiom == TargetIdiom.Phone
                ? new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(140) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(120) }
                }
                : new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(140) },
                    new ColumnDefinition { Width = new GridLength(200) },
                    new ColumnDefinition { Width = new GridLength(140) },
                    new ColumnDefinition { Width = GridLength.Star }
                };

            // Only Android and UWP get a fixed row height (50 and 40); on other platforms the grid
            // keeps its default rows.
            if (Device.RuntimePlatform == Device.Android)
                grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(50) } };
            else if (Device.RuntimePlatform == Device.UWP)
                grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(40) } };

            grid.RowSpacing = 0;

            var tapGesture = new TapGestureRecognizer();
            // The cell's own binding context is the closure item, so the binding uses the page as
            // its source and reads BindingContext.ItemSelectionCommand from the view model. The
            // parameter "." passes that item.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ItemSelectionCommand", source: this));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(tapGesture);

            var timeLabel = new Label();
            Grid.SetColumn(timeLabel, PlatformColumn(0, 0, 0));
            if (Device.Idiom == TargetIdiom.Phone)
                timeLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            timeLabel.Style = (Style)GetStaticResource("ReportLabel");
            // Shows day and month without leading zeros, a four-digit year and 24-hour time.
            timeLabel.SetBinding(Label.TextProperty, new Binding(nameof(TerminalClosure.ClosureTime), stringFormat: "{0:d.M.yyyy. H:mm}"));
            grid.Children.Add(timeLabel);

            var userLabel = new Label();
            Grid.SetColumn(userLabel, PlatformColumn(1, 1, 1));
            if (Device.Idiom == TargetIdiom.Phone)
                userLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            userLabel.Style = (Style)GetStaticResource("ReportLabel");
            userLabel.SetBinding(Label.TextProperty, new Binding(nameof(TerminalClosure.UserName)));
            grid.Children.Add(userLabel);

            var amountLabel = new Label();
            Grid.SetColumn(amountLabel, PlatformColumn(2, 2, 2));
            amountLabel.HorizontalOptions = Device.Idiom == TargetIdiom.Phone ? LayoutOptions.FillAndExpand : LayoutOptions.End;
            // On phones the label fills its column and right-aligns its text; elsewhere the label
            // itself sits at the column's end.
            amountLabel.HorizontalTextAlignment = Device.Idiom == TargetIdiom.Phone ? TextAlignment.End : TextAlignment.Start;
            amountLabel.LineBreakMode = LineBreakMode.TailTruncation;
            amountLabel.Style = (Style)GetStaticResource("ReportLabel");
            // "C" formats the amount as currency in the current culture.
            amountLabel.SetBinding(Label.TextProperty, new Binding(nameof(TerminalClosure.TotalAmount), stringFormat: "{0:C}"));
            grid.Children.Add(amountLabel);

            var printContainer = new ContentView();
            Grid.SetColumn(printContainer, PlatformColumn(0, 3, 3));
            // The container is hidden on phones, so the column 0 that PlatformColumn returns for
            // Android phones keeps it out of view over the time label.
            printContainer.IsVisible = Device.Idiom != TargetIdiom.Phone;

            var printButton = new CustomButton();
            printButton.BackgroundColor = (Color)GetStaticResource("Droid_AccentTextColor");
            printButton.SetValue(CustomButton.ButtonTypeProperty, CustomButtonType.Default);
            printButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.PrintItemCommand", source: this));
            printButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            printButton.HorizontalOptions = LayoutOptions.End;
            // Visibility follows CanPrint on the nearest ancestor binding context of the view
            // model type, so the view model decides whether the button appears.
            printButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanPrint",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(TerminalClosuresReportPageViewModel))));
            printButton.Style = (Style)GetStaticResource("ReportGridButton");
            printButton.Text = "Ispis";

            printContainer.Content = printButton;
            grid.Children.Add(printContainer);

            return new ListViewTemplateCell { View = grid };
        }

        /// <summary>
        /// UWP always takes the uwp argument, Android phones take phone and Android tablets take
        /// tablet; any other platform or idiom gets 0. For example, PlatformColumn(0, 3, 3) gives 3
        /// on UWP or an Android tablet and 0 on an Android phone or iOS.
        /// </summary>
        private static int PlatformColumn(int phone, int tablet, int uwp)
        {
            if (Device.RuntimePlatform == Device.UWP)
                return uwp;
            if (Device.RuntimePlatform != Device.Android)
                return 0;
            if (Device.Idiom == TargetIdiom.Phone)
                return phone;
            return Device.Idiom == TargetIdiom.Tablet ? tablet : 0;
        }

        private object GetStaticResource(string key)
        {
            // The page's own dictionary is checked before the application's, so a page-level entry
            // with the same key, such as ReportLabel, takes precedence.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
