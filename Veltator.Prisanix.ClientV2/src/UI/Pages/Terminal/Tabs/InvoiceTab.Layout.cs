/*
 * Builds the tab's view tree in code: a bound item list under watermarks, above a bottom bar whose
 * buttons and labels show or hide by bound flags.
 */
namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal.Tabs
{
    using Veltator.Prisanix.ClientV2.Pages.Terminal;
    using Veltator.Prisanix.ClientV2.UI.Converters;

    using Sharpnado.Shades;

    using Telerik.XamarinForms.Input;

    using Xamarin.CommunityToolkit.Effects;
    using Xamarin.CommunityToolkit.UI.Views;
    using Xamarin.Forms;

    /// <summary>
    /// Invoice tab.
    /// </summary>
    public partial class InvoiceTab : TabViewItem
    {
        /// <summary>
        /// Adds the converters and item template to Resources, then builds the views and keeps this
        /// tab and the list in fields.
        /// </summary>
        private void InitializeComponent()
        {
            T StaticResource<T>(string key) => (T)Application.Current.Resources[key];

            void ApplyTouchEffect(BindableObject target)
            {
                target.SetValue(TouchEffect.AnimationDurationProperty, 50);
                target.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
                target.SetValue(TouchEffect.PressedOpacityProperty, 0.7);
                target.SetValue(TouchEffect.PressedScaleProperty, 0.9);
            }

            invoiceTab = this;

            var notConverter = new NotConverter();
            Resources.Add("QuantityFontSizeConverter", new QuantityFontSizeConverter());
            Resources.Add("NotConverter", notConverter);

            Margin = new Thickness(13, 0, 13, 0);
            ApplyTouchEffect(this);
            ControlTemplate = StaticResource<ControlTemplate>("TerminalPageTabItemTemplate");
            Text = "Račun";
            VerticalOptions = LayoutOptions.FillAndExpand;

            var invoiceDataTemplateLoader = new InvoiceDataTemplateLoader { root = this };
            var invoiceDataTemplate = new DataTemplate(invoiceDataTemplateLoader.LoadDataTemplate);
            invoiceDataTemplateLoader.parentValues = new object[] { invoiceDataTemplate, this };
            Resources.Add("InvoiceDataTemplate", invoiceDataTemplate);

            // Item list
            var terminalCollectionView = new CollectionView
            {
                Margin = new Thickness(0, -15, 0, 0),
                ItemTemplate = invoiceDataTemplate,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepLastItemInView,
                SelectionMode = SelectionMode.Single,
                Header = new BoxView { BackgroundColor = Color.Transparent, HeightRequest = 1 },
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    HorizontalItemSpacing = 15,
                    Span = 1,
                    VerticalItemSpacing = 15,
                },
            };
            terminalCollectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("TerminalList", BindingMode.OneTime));
            terminalCollectionView.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedItem");
            terminalList = terminalCollectionView;

            var listContainer = new ContentView
            {
                Padding = new Thickness(15, 0, 15, 0),
                Content = terminalCollectionView,
            };
            AbsoluteLayout.SetLayoutBounds(listContainer, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listContainer, AbsoluteLayoutFlags.All);

            var topShade = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.8,
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0, 0),
                    EndPoint = new Point(0, 1),
                    GradientStops =
                    {
                        new GradientStop { Offset = 0.1f, Color = new Color(0.8, 0.8, 0.8, 1) },
                        new GradientStop { Offset = 1f, Color = Color.Transparent },
                    },
                },
            };
            AbsoluteLayout.SetLayoutBounds(topShade, new Rectangle(0, 0, 1, 4));
            AbsoluteLayout.SetLayoutFlags(topShade, AbsoluteLayoutFlags.WidthProportional);

            // Watermarks
            var quotationWatermark = new Label
            {
                Padding = new Thickness(0, 0, 10, 0),
                CharacterSpacing = 1.5,
                FontSize = 70,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                InputTransparent = true,
                Opacity = 0.2,
                Rotation = -30,
                Text = "Ponuda",
                TextColor = Color.FromRgb(248, 148, 6),
                TextTransform = TextTransform.Uppercase,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
            };
            AbsoluteLayout.SetLayoutBounds(quotationWatermark, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(quotationWatermark, AbsoluteLayoutFlags.All);
            quotationWatermark.SetBinding(VisualElement.IsVisibleProperty, "IsQuotation");

            var invoiceFromQuotationWatermark = new Label
            {
                Padding = new Thickness(0, 0, 30, 0),
                CharacterSpacing = 1.5,
                FontSize = 55,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                InputTransparent = true,
                Opacity = 0.2,
                Rotation = -30,
                Text = "Račun\niz ponude",
                TextColor = Color.FromRgb(70, 240, 131),
                TextTransform = TextTransform.Uppercase,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Triggers =
                {
                    new DataTrigger(typeof(Label))
                    {
                        Binding = new Binding("HasInvoiceFromQuotationWarning"),
                        Value = "True",
                        Setters = { new Setter { Property = Label.TextProperty, Value = "* Račun\n* iz ponude" } },
                    },
                    new DataTrigger(typeof(Label))
                    {
                        Binding = new Binding("HasInvoiceFromQuotationWarning"),
                        Value = "False",
                        Setters = { new Setter { Property = Label.TextProperty, Value = "Račun\niz ponude" } },
                    },
                },
            };
            AbsoluteLayout.SetLayoutBounds(invoiceFromQuotationWatermark, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(invoiceFromQuotationWatermark, AbsoluteLayoutFlags.All);
            invoiceFromQuotationWatermark.SetBinding(VisualElement.IsVisibleProperty, "IsInvoiceFromQuotation");

            var listArea = new AbsoluteLayout
            {
                Children = { listContainer, topShade, quotationWatermark, invoiceFromQuotationWatermark },
            };

            // Bottom bar buttons
            var deleteButton = new RadButton
            {
                Margin = new Thickness(0, 0, 0, 5),
                BackgroundColor = Color.Transparent,
                HeightRequest = 44,
                ImageSource = "trash.xml",
                WidthRequest = 44,
            };
            ApplyTouchEffect(deleteButton);
            deleteButton.SetValue(Button.CornerRadiusProperty, 22);
            deleteButton.SetBinding(Button.CommandProperty, "DeleteTerminalListCommand");
            deleteButton.SetBinding(VisualElement.IsVisibleProperty, "InvoiceHasItems");

            var invoiceOptionsButton = new RadButton
            {
                Margin = new Thickness(0, 0, 0, 5),
                BackgroundColor = Color.Transparent,
                HeightRequest = 36,
                ImageSource = "gearmobileblue.xml",
                WidthRequest = 36,
            };
            ApplyTouchEffect(invoiceOptionsButton);
            invoiceOptionsButton.SetBinding(Button.CommandProperty, "OpenInvoiceOptionsDialogCommand");
            invoiceOptionsButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsQuotation", converter: notConverter));

            var quotationOptionsButton = new RadButton
            {
                Margin = new Thickness(0, 0, 0, 5),
                BackgroundColor = Color.Transparent,
                HeightRequest = 36,
                ImageSource = "gearmobileblue.xml",
                WidthRequest = 36,
            };
            ApplyTouchEffect(quotationOptionsButton);
            quotationOptionsButton.SetBinding(Button.CommandProperty, "OpenQuotationsOptionsDialogCommand");
            quotationOptionsButton.SetBinding(VisualElement.IsVisibleProperty, "IsQuotation");

            var residenceTaxButton = new RadButton
            {
                Margin = new Thickness(5, 0, 0, 5),
                BackgroundColor = Color.Transparent,
                HeightRequest = 36,
                ImageSource = "residencetaxmobile.xml",
                WidthRequest = 36,
            };
            ApplyTouchEffect(residenceTaxButton);
            residenceTaxButton.SetBinding(Button.CommandProperty, "OpenResidenceTaxDialogCommand");
            residenceTaxButton.SetBinding(VisualElement.IsVisibleProperty, "HasResidenceTaxModule");

            var leftButtons = new StackLayout
            {
                Margin = new Thickness(10, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                Children = { deleteButton, invoiceOptionsButton, quotationOptionsButton, residenceTaxButton },
            };
            AbsoluteLayout.SetLayoutBounds(leftButtons, new Rectangle(0, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(leftButtons, AbsoluteLayoutFlags.PositionProportional);

            var printInvoiceButton = new RadButton
            {
                Margin = new Thickness(0, -35, 0, 0),
                Padding = new Thickness(0, 8, 0, 0),
                BackgroundColor = StaticResource<Color>("Droid_AccentTextColor"),
                HeightRequest = 56,
                ImageSource = "printcheckmobile.xml",
                TextColor = Color.White,
                WidthRequest = 56,
            };
            ApplyTouchEffect(printInvoiceButton);
            AbsoluteLayout.SetLayoutBounds(printInvoiceButton, new Rectangle(0.5, 0.75, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(printInvoiceButton, AbsoluteLayoutFlags.PositionProportional);
            printInvoiceButton.SetValue(Button.CornerRadiusProperty, 28);
            printInvoiceButton.SetBinding(Button.CommandProperty, "PrintInvoiceCommand");
            printInvoiceButton.SetBinding(VisualElement.IsEnabledProperty, "InvoiceHasItems");
            printInvoiceButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsQuotation", converter: notConverter));

            var createQuotationButton = new RadButton
            {
                Margin = new Thickness(0, -35, 0, 0),
                Padding = new Thickness(0, 8, 0, 0),
                BackgroundColor = Color.FromRgb(250, 167, 50),
                HeightRequest = 56,
                ImageSource = "printcheckmobile.xml",
                TextColor = Color.White,
                WidthRequest = 56,
            };
            ApplyTouchEffect(createQuotationButton);
            AbsoluteLayout.SetLayoutBounds(createQuotationButton, new Rectangle(0.5, 0.75, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(createQuotationButton, AbsoluteLayoutFlags.PositionProportional);
            createQuotationButton.SetValue(Button.CornerRadiusProperty, 28);
            createQuotationButton.SetBinding(Button.CommandProperty, "CreateQuotationCommand");
            createQuotationButton.SetBinding(VisualElement.IsEnabledProperty, "InvoiceHasItems");
            createQuotationButton.SetBinding(VisualElement.IsVisibleProperty, "IsQuotation");

            var invoiceFromQuotationButton = new RadButton
            {
                Margin = new Thickness(0, -35, 0, 0),
                Padding = new Thickness(0, 8, 0, 0),
                BackgroundColor = Color.LightGreen,
                HeightRequest = 56,
                ImageSource = "printcheckmobile.xml",
                TextColor = Color.White,
                WidthRequest = 56,
            };
            ApplyTouchEffect(invoiceFromQuotationButton);
            AbsoluteLayout.SetLayoutBounds(invoiceFromQuotationButton, new Rectangle(0.5, 0.75, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(invoiceFromQuotationButton, AbsoluteLayoutFlags.PositionProportional);
            invoiceFromQuotationButton.SetValue(Button.CornerRadiusProperty, 28);
            invoiceFromQuotationButton.SetBinding(Button.CommandProperty, "CreateQuotationCommand");
            invoiceFromQuotationButton.SetBinding(VisualElement.IsEnabledProperty, "InvoiceHasItems");
            invoiceFromQuotationButton.SetBinding(VisualElement.IsVisibleProperty, "IsInvoiceFromQuotation");

            // Totals
            var invoiceAmountLabel = new Label
            {
                Margin = new Thickness(0, 5, 15, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 17,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = StaticResource<Color>("Droid_AccentTextColor"),
                Triggers =
                {
                    new DataTrigger(typeof(Label))
                    {
                        Binding = new Binding("IsInvoiceOrInvoiceFromQuotation"),
                        Value = "True",
                        Setters =
                        {
                            new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start },
                            new Setter { Property = View.MarginProperty, Value = new Thickness(0, 5, 15, 0) },
                        },
                    },
                    new DataTrigger(typeof(Label))
                    {
                        Binding = new Binding("IsInvoiceOrInvoiceFromQuotation"),
                        Value = "False",
                        Setters =
                        {
                            new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                            new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 15, 0) },
                        },
                    },
                },
            };
            AbsoluteLayout.SetLayoutBounds(invoiceAmountLabel, new Rectangle(0.85, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(invoiceAmountLabel, AbsoluteLayoutFlags.All);
            invoiceAmountLabel.SetBinding(Label.TextProperty, new Binding("InvoiceAmount", stringFormat: "{0:C2}"));

            var invoiceTypeLabel = new Label
            {
                Margin = new Thickness(0, 0, 15, 5),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = StaticResource<Color>("Droid_DefaultTextColor"),
                VerticalOptions = LayoutOptions.End,
            };
            AbsoluteLayout.SetLayoutBounds(invoiceTypeLabel, new Rectangle(0.95, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(invoiceTypeLabel, AbsoluteLayoutFlags.All);
            invoiceTypeLabel.SetBinding(VisualElement.IsVisibleProperty, "IsInvoiceOrInvoiceFromQuotation");
            invoiceTypeLabel.SetBinding(Label.TextProperty, "InvoiceTypeAndPayment");

            var bottomBar = new AbsoluteLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = StaticResource<Color>("UWP_DefaultBackgroundColor"),
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    leftButtons,
                    printInvoiceButton,
                    createQuotationButton,
                    invoiceFromQuotationButton,
                    invoiceAmountLabel,
                    invoiceTypeLabel,
                },
            };

            var bottomBarShadow = new Shadows
            {
                CornerRadius = 0,
                Shades = new[]
                {
                    new Shade
                    {
                        Offset = new Point(0, -2),
                        Opacity = 0.15,
                        Color = StaticResource<Color>("UWP_DefaultTextColor"),
                        BlurRadius = 1,
                    },
                },
                Content = bottomBar,
            };

            var rootLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = StaticResource<Color>("Droid_DefaultBackgroundColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { listArea, bottomBarShadow },
            };

            Content = rootLayout;
        }
    }
}
