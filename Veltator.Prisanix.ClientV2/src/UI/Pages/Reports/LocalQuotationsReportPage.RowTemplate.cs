/*
 * Builds the row template for the local quotations report list. Each row is a grid whose columns,
 * row height and element visibility depend on device idiom and platform, holding a status color
 * bar, insert time, quotation number, total, customer and three action buttons. Text and colors
 * bind to the row's quotation item. Commands come from the page's binding context, and print
 * settings come from the nearest ancestor whose binding context is the report view model, so every
 * tap or button press hands the row item to a view-model command. Styles and converters are
 * fetched by key through GetResource, which checks page resources before application resources.
 */
using System;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    public partial class LocalQuotationsReportPage : ContentPage
    {

        /// <summary>
        /// The factory lambda runs for each cell the list realizes, so every row gets its own grid,
        /// recognizer and buttons. Only the resources looked up by key are shared between rows.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {

                // Phone rows use three columns with 230 fixed units plus a star column, so a
                // 400-wide row leaves 170 for the number. Other idioms use seven columns with 700
                // fixed units, so a 1000-wide row leaves 300 for the customer column.
                Grid grid = new Grid
                {
                    ColumnDefinitions = Device.Idiom == TargetIdiom.Phone
                        ? new ColumnDefinitionCollection
                        {
                            new ColumnDefinition{Width = new GridLength(120)},
                            new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)},
                            new ColumnDefinition{Width = new GridLength(110)},
                        }
                        : new ColumnDefinitionCollection
                        {
                            new ColumnDefinition{Width = new GridLength(140)},
                            new ColumnDefinition{Width = new GridLength(140)},
                            new ColumnDefinition{Width = new GridLength(120)},
                            new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)},
                            new ColumnDefinition{Width = new GridLength(100)},
                            new ColumnDefinition{Width = new GridLength(100)},
                            new ColumnDefinition{Width = new GridLength(100)},
                        },
                };

                // Only Android and UWP get an explicit row height, 50 and 40 respectively. On
                // other platforms no row is defined here and the grid's default sizing applies.
                if (Device.RuntimePlatform == Device.Android)
                    grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(50) } };
                else if (Device.RuntimePlatform == Device.UWP)
                    grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(40) } };

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                // Source = this resolves the path against the page rather than the row, so taps
                // reach the page view model's ItemSelectionCommand. The parameter binding below
                // has no source, so it passes the row item itself.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Source = this, Path = "BindingContext.ItemSelectionCommand" });
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding { Path = "." });
                grid.GestureRecognizers.Add(tapGestureRecognizer);

                #region colorLine
                // A 3-wide bar pinned to the start of column 0. Its 15-unit right margin keeps it
                // apart from the time text placed in the same cell.
                BoxView colorLine = new BoxView
                {
                    Margin = new Thickness(0, 10, 15, 10),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 3,
                };
                // Binding to "." hands the whole quotation to the converter, which picks the bar
                // color from it.
                colorLine.SetBinding(VisualElement.BackgroundColorProperty, new Binding
                {
                    Path = ".",
                    Converter = (IValueConverter)GetResource("QuotationIsSentToServerConverter"),
                });

                // Shares cell (0,0) with the insert time label. That label is added afterwards and
                // so is drawn on top of the bar.
                grid.Children.Add(colorLine, 0, 0);
                #endregion

                #region insertTime
                Label insertTimeLabel = new Label
                {
                    Style = (Style)GetResource("ReportLabel"),
                };
                // InsertTime is turned into display text by the named converter resource rather
                // than by a format string.
                insertTimeLabel.SetBinding(Label.TextProperty, new Binding
                {
                    Path = "InsertTime",
                    Converter = (IValueConverter)GetResource("CroatianTimeOffsetStringConverter"),
                });
                // Each label binds its color to the whole item through the same converter, so all
                // text in one row shares a color.
                insertTimeLabel.SetBinding(Label.TextColorProperty, new Binding
                {
                    Path = ".",
                    Converter = (IValueConverter)GetResource("QuotationColorConverter"),
                });
                grid.Children.Add(insertTimeLabel, 0, 0);
                #endregion

                #region quotationNumber
                Label quotationNumberLabel = new Label
                {
                    Style = (Style)GetResource("ReportLabel"),
                };
                // Uses the item's preformatted number property directly, with no converter.
                quotationNumberLabel.SetBinding(Label.TextProperty, "QuotationNumberFormatted");
                quotationNumberLabel.SetBinding(Label.TextColorProperty, new Binding
                {
                    Path = ".",
                    Converter = (IValueConverter)GetResource("QuotationColorConverter"),
                });
                grid.Children.Add(quotationNumberLabel, 1, 0);
                #endregion

                #region totalAmount
                Label totalAmountLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    Style = (Style)GetResource("ReportLabel"),
                };
                // The C format follows the current culture, so 1234.5 shows with that culture's
                // currency symbol and decimal rules.
                totalAmountLabel.SetBinding(Label.TextProperty, "TotalAmount", stringFormat: "{0:C}");
                totalAmountLabel.SetBinding(Label.TextColorProperty, new Binding
                {
                    Path = ".",
                    Converter = (IValueConverter)GetResource("QuotationColorConverter"),
                });
                grid.Children.Add(totalAmountLabel, 2, 0);

                #endregion

                #region customer
                // Hidden on phones. On other idioms it sits in the star column, and tail
                // truncation keeps long names from widening the row.
                Label customerLabel = new Label
                {
                    Margin = new Thickness(30, 0, 0, 0),
                    IsVisible = Device.Idiom == TargetIdiom.Phone ? false : true,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)GetResource("ReportLabel"),
                };
                customerLabel.SetBinding(Label.TextProperty, "CustomerString");
                customerLabel.SetBinding(Label.TextColorProperty, new Binding
                {
                    Path = ".",
                    Converter = (IValueConverter)GetResource("QuotationColorConverter"),
                });
                // On phones the hidden label is parked in column 0, since the three-column layout
                // has no column 3.
                grid.Children.Add(customerLabel, Device.Idiom == TargetIdiom.Phone ? 0 : 3, 0);

                #endregion

                #region calculationPdf

                ContentView calculationPdfCV = new ContentView();
                // Visibility is gated twice. The container follows the item's CanShowInvoiceButton
                // and the button follows the view model's CanPrint, so the button shows only when
                // both are true.
                calculationPdfCV.SetBinding(VisualElement.IsVisibleProperty, "CanShowInvoiceButton");
                Veltator.Prisanix.ClientV2.UI.Renderers.CustomButton calculationPdfButton = new UI.Renderers.CustomButton
                {
                    BackgroundColor = Color.LightGreen,
                };
                // The button type is set only on Android and UWP. Other platforms keep the
                // CustomButton default.
                if (Device.RuntimePlatform == Device.Android)
                    calculationPdfButton.ButtonType = Common.CustomButtonType.PrimeButton;
                else if (Device.RuntimePlatform == Device.UWP)
                    calculationPdfButton.ButtonType = Common.CustomButtonType.GreenButton;
                calculationPdfButton.SetBinding(Button.CommandProperty, new Binding { Source = this, Path = "BindingContext.CreateInvoiceFromQuotationCommand" });
                calculationPdfButton.SetBinding(Button.CommandParameterProperty, new Binding { Path = "." });
                // FindAncestorBindingContext walks up the visual tree to the first ancestor whose
                // binding context is the report view model. This reads page-level state even
                // though the row's own context is the quotation.
                calculationPdfButton.SetBinding(Button.IsVisibleProperty, new Binding
                {
                    Source = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(LocalQuotationsReportPageViewModel)),
                    Path = "CanPrint"
                });
                calculationPdfButton.Style = (Style)GetResource("ReportGridDangerButton");
                calculationPdfButton.Text = "Račun";
                calculationPdfButton.TextColor = Color.DarkGreen;
                calculationPdfCV.Content = calculationPdfButton;
                // On phones this lands in column 0 alongside the other cells placed there.
                grid.Children.Add(calculationPdfCV, Device.Idiom == TargetIdiom.Phone ? 0 : 4, 0);

                #endregion

                #region stornoOrCollect

                // Visibility for the storno container comes from the item's CanShowStornoButton.
                // The button inside has its own binding below.
                ContentView stornoOrCollectPdfCV = new ContentView();
                stornoOrCollectPdfCV.SetBinding(VisualElement.IsVisibleProperty, "CanShowStornoButton");
                Veltator.Prisanix.ClientV2.UI.Renderers.CustomButton stornoOrCollectButton = new UI.Renderers.CustomButton
                {
                    BackgroundColor = Color.FromRgba(228, 57, 57, 255),
                    ButtonType = Common.CustomButtonType.DangerButton,
                };
                stornoOrCollectButton.SetBinding(Button.CommandProperty, new Binding { Source = this, Path = "BindingContext.QuotationStornoDialogCommand" });
                stornoOrCollectButton.SetBinding(Button.CommandParameterProperty, new Binding { Path = "." });
                // Storno is passed through the CanStornoConverter resource to decide whether the
                // button shows inside its container.
                stornoOrCollectButton.SetBinding(Button.IsVisibleProperty, new Binding
                {
                    Converter = (IValueConverter)GetResource("CanStornoConverter"),
                    ConverterParameter = new Binding { Path = "." },
                    Path = "Storno",
                });
                stornoOrCollectButton.Style = (Style)GetResource("ReportGridButton");
                stornoOrCollectButton.Text = "Storno";
                stornoOrCollectPdfCV.Content = stornoOrCollectButton;
                grid.Children.Add(stornoOrCollectPdfCV, Device.Idiom == TargetIdiom.Phone ? 0 : 5, 0);

                #endregion

                #region print
                // Hidden on phones regardless of CanPrint, since the container's IsVisible is
                // fixed at creation.
                ContentView printView = new ContentView
                {
                    IsVisible = Device.Idiom == TargetIdiom.Phone ? false : true,
                };

                Veltator.Prisanix.ClientV2.UI.Renderers.CustomButton printButton = new UI.Renderers.CustomButton
                {
                    BackgroundColor = (Color)GetResource("Droid_AccentTextColor"),
                    ButtonType = Common.CustomButtonType.PrimeButton,
                };

                printButton.SetBinding(Button.CommandProperty, new Binding { Source = this, Path = "BindingContext.PrintItemCommand" });
                printButton.SetBinding(Button.CommandParameterProperty, new Binding { Path = "." });
                printButton.SetBinding(Button.IsVisibleProperty, new Binding
                {
                    Source = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(LocalQuotationsReportPageViewModel)),
                    Path = "CanPrint"
                });
                printButton.Style = (Style)GetResource("ReportGridButton");
                // The caption comes from the view model, so every row shows the same text and all
                // rows update together when it changes.
                printButton.SetBinding(Button.TextProperty, new Binding
                {
                    Source = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(LocalQuotationsReportPageViewModel)),
                    Path = "PrintButtonText"
                });

                printView.Content = printButton;
                grid.Children.Add(printView, Device.Idiom == TargetIdiom.Phone ? 0 : 6, 0);
                #endregion

                // Wraps the grid in the Telerik list view's template cell type, which is what the
                // template factory must return.
                var viewCell = new ListViewTemplateCell();
                viewCell.View = grid;
                return viewCell;
            });
        }

        /// <summary>
        /// Returns the page-level value when present, so a page key overrides an application key of
        /// the same name. It returns null if neither dictionary holds the key or either one is
        /// absent.
        /// </summary>
        object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
