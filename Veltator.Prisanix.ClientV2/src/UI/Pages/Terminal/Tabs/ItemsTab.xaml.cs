/*
 * Builds the items tab in code: a bound item list with a category bar, an empty-state hint, and a
 * bucket bar shown in multiple-add mode.
 */
using System.Collections.ObjectModel;
using Veltator.Prisanix.ClientV2.UI.Converters;
using Sharpnado.Shades;
using Telerik.XamarinForms.Input;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal.Tabs
{
    public partial class ItemsTab : TabViewItem
    {
        /// <summary>
        /// Resources must be assigned before cvItems reads ItemDataTemplate and the NotConverter
        /// bindings look up their converters.
        /// </summary>
        private void InitializeComponent()
        {
            const int TOUCH_EFFECT_DURATION_MS = 50;
            const double TOUCH_EFFECT_PRESSED_OPACITY = 0.7;
            const double TOUCH_EFFECT_PRESSED_SCALE = 0.90;
            Easing touchEffectEasing = Easing.CubicInOut;

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("itemsTab", this);
            if (StyleId == null) StyleId = "itemsTab";
            itemsTab = this;

            var itemTemplateLoader = new ItemTemplateLoader { root = this };
            var itemDataTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);

            Resources = new ResourceDictionary
            {
                { "HasValueConverter", new HasValueConverter() },
                { "NotConverter", new NotConverter() },
                { "BucketQuantityConverter", new BucketQuantityConverter() },
                { "SubstringConverter", new NotificationSubstringConverter() },
                { "tableBackground", new NewTableItemBackgroundConverter() },
                { "ItemDataTemplate", itemDataTemplate }
            };
            itemTemplateLoader.parentValues = new object[] { itemDataTemplate, Resources, this };

            Margin = new Thickness(13, 0, 0, 0);
            TouchEffect.SetAnimationDuration(this, TOUCH_EFFECT_DURATION_MS);
            TouchEffect.SetAnimationEasing(this, touchEffectEasing);
            TouchEffect.SetPressedOpacity(this, TOUCH_EFFECT_PRESSED_OPACITY);
            TouchEffect.SetPressedScale(this, TOUCH_EFFECT_PRESSED_SCALE);

            ControlTemplate = (ControlTemplate)Application.Current.Resources["TerminalPageTabItemTemplate"];
            Text = "Artikli";

            VerticalOptions = LayoutOptions.FillAndExpand;

            var hintText = new Span
            {
                Text = "Artikle i kategorije možete\ndefinirati unutar\n",
                TextColor = (Color)Application.Current.Resources["LightTextColor"]
            };
            var adminLink = new Span
            {
                Text = "administracijskog sučelja",
                TextColor = (Color)Application.Current.Resources["Droid_AccentTextColor"],
                TextDecorations = TextDecorations.Underline
            };
            if (Device.RuntimePlatform == Device.UWP)
            {
                hintText.FontSize = 30;
                adminLink.FontSize = 30;
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                hintText.FontSize = 20;
                adminLink.FontSize = 20;
                adminLink.LineHeight = 3;
            }

            var noItemsLabel = new Label
            {
                Padding = new Thickness(15),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FormattedText = new FormattedString
                {
                    Spans = { hintText, adminLink }
                }
            };
            noItemsLabel.SetBinding(IsVisibleProperty,
                new Binding("HasItemsDefined", converter: (IValueConverter)Resources["NotConverter"]));
            var openMiniAdminTap = new TapGestureRecognizer();
            openMiniAdminTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenMiniAdminCommand"));
            noItemsLabel.GestureRecognizers.Add(openMiniAdminTap);

            cvItems = new CollectionView
            {
                Margin = new Thickness(0, -35, 0, 0),
                IsTabStop = false,
                ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems,
                ItemTemplate = (DataTemplate)Resources["ItemDataTemplate"],
                SelectionMode = SelectionMode.Single,
                Header = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    Spacing = 0
                },
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    Span = 1,
                    VerticalItemSpacing = 15
                },
                Footer = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    HeightRequest = 17,
                    Spacing = 0
                }
            };
            nameScope.RegisterName("cvItems", cvItems);
            if (cvItems.StyleId == null) cvItems.StyleId = "cvItems";
            Grid.SetRow(cvItems, 1);
            cvItems.SetBinding(IsVisibleProperty, new Binding("HasItemsDefined"));
            cvItems.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Items", BindingMode.OneTime));

            var categorySpacer = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 1
            };
            categorySpacer.SetBinding(IsVisibleProperty,
                new Binding("IsCategorySelected", converter: (IValueConverter)Resources["NotConverter"]));

            var selectedCategoryLabel = new Label
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                TextColor = (Color)Application.Current.Resources["LightTextColor"]
            };
            selectedCategoryLabel.SetBinding(Label.TextProperty,
                new Binding("SelectedCategory", stringFormat: "Kategorija:  {0}"));

            var allItemsLabel = new Label
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.NoWrap,
                MaxLines = 1,
                Text = "Svi artikli",
                TextColor = (Color)Application.Current.Resources["LightTextColor"],
                TextDecorations = TextDecorations.Underline
            };
            Grid.SetColumn(allItemsLabel, 1);
            var categorySelectedTap = new TapGestureRecognizer();
            categorySelectedTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CategorySelectedCommand"));
            allItemsLabel.GestureRecognizers.Add(categorySelectedTap);

            var categoryBar = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0, 12, 0, 12),
                BackgroundColor = (Color)Application.Current.Resources["Droid_DefaultBackgroundColor"],
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 10,
                Children =
                {
                    selectedCategoryLabel,
                    allItemsLabel
                }
            };
            categoryBar.SetBinding(IsVisibleProperty, new Binding("IsCategorySelected"));

            var categoryPanel = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 20),
                Padding = new Thickness(0),
                Spacing = 0,
                Children =
                {
                    categorySpacer,
                    categoryBar
                }
            };
            Grid.SetRow(categoryPanel, 0);

            var itemsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    cvItems,
                    categoryPanel
                }
            };

            var contentPanel = new StackLayout
            {
                Padding = new Thickness(15, 0, 15, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    noItemsLabel,
                    itemsGrid
                }
            };
            AbsoluteLayout.SetLayoutBounds(contentPanel, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentPanel, AbsoluteLayoutFlags.All);

            var topShadow = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.8,
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0, 0),
                    EndPoint = new Point(0, 1),
                    GradientStops =
                    {
                        new GradientStop(new Color(0.8, 0.8, 0.8, 1), 0.1f),
                        new GradientStop(Color.Transparent, 1f)
                    }
                }
            };
            AbsoluteLayout.SetLayoutBounds(topShadow, new Rectangle(0, 0, 1, 4));
            AbsoluteLayout.SetLayoutFlags(topShadow, AbsoluteLayoutFlags.WidthProportional);

            var categoryShadow = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.5,
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0, 0),
                    EndPoint = new Point(0, 1),
                    GradientStops =
                    {
                        new GradientStop(new Color(0.8, 0.8, 0.8, 1), 0.1f),
                        new GradientStop(Color.Transparent, 1f)
                    }
                }
            };
            AbsoluteLayout.SetLayoutBounds(categoryShadow, new Rectangle(0, 44, 1, 4));
            AbsoluteLayout.SetLayoutFlags(categoryShadow, AbsoluteLayoutFlags.WidthProportional);
            categoryShadow.SetBinding(IsVisibleProperty, new Binding("IsCategorySelected"));

            var mainLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    contentPanel,
                    topShadow,
                    categoryShadow
                }
            };

            var deleteBucketListButton = new RadButton
            {
                Margin = new Thickness(-15, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ImageSource = "deletearticlex.xml"
            };
            TouchEffect.SetAnimationDuration(deleteBucketListButton, TOUCH_EFFECT_DURATION_MS);
            TouchEffect.SetAnimationEasing(deleteBucketListButton, touchEffectEasing);
            TouchEffect.SetPressedOpacity(deleteBucketListButton, TOUCH_EFFECT_PRESSED_OPACITY);
            TouchEffect.SetPressedScale(deleteBucketListButton, TOUCH_EFFECT_PRESSED_SCALE);
            AbsoluteLayout.SetLayoutBounds(deleteBucketListButton, new Rectangle(0, 1, -1, -1));
            AbsoluteLayout.SetLayoutFlags(deleteBucketListButton, AbsoluteLayoutFlags.PositionProportional);
            deleteBucketListButton.SetBinding(Button.CommandProperty, new Binding("DeleteBucketListCommand"));
            deleteBucketListButton.SetBinding(IsVisibleProperty, new Binding("CanTransferBucketList"));

            var addMultipleItemsButton = new RadButton
            {
                Margin = new Thickness(0, -35, 0, 0),
                BackgroundColor = (Color)Application.Current.Resources["Droid_AccentTextColor"],
                HeightRequest = 56,
                WidthRequest = 56,
                ImageSource = "additembtn.xml",
                TextColor = Color.White
            };
            addMultipleItemsButton.SetValue(Button.CornerRadiusProperty, 28);
            TouchEffect.SetAnimationDuration(addMultipleItemsButton, TOUCH_EFFECT_DURATION_MS);
            TouchEffect.SetAnimationEasing(addMultipleItemsButton, touchEffectEasing);
            TouchEffect.SetPressedOpacity(addMultipleItemsButton, TOUCH_EFFECT_PRESSED_OPACITY);
            TouchEffect.SetPressedScale(addMultipleItemsButton, TOUCH_EFFECT_PRESSED_SCALE);
            AbsoluteLayout.SetLayoutBounds(addMultipleItemsButton, new Rectangle(0.5, 0.7, -1, -1));
            AbsoluteLayout.SetLayoutFlags(addMultipleItemsButton, AbsoluteLayoutFlags.PositionProportional);
            addMultipleItemsButton.SetBinding(Button.CommandProperty, new Binding("AddMultipleItemsCommand"));
            addMultipleItemsButton.SetBinding(IsEnabledProperty, new Binding("CanTransferBucketList", BindingMode.TwoWay));
            addMultipleItemsButton.SetBinding(IsVisibleProperty, new Binding("CanTransferBucketList"));

            var bucketPriceLabel = new Label
            {
                Margin = new Thickness(0, 5, 15, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 17,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = (Color)Application.Current.Resources["Droid_AccentTextColor"]
            };
            AbsoluteLayout.SetLayoutBounds(bucketPriceLabel, new Rectangle(0.85, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(bucketPriceLabel, AbsoluteLayoutFlags.All);
            bucketPriceLabel.SetBinding(IsVisibleProperty, new Binding("IsItemMultipleAddMode"));
            bucketPriceLabel.SetBinding(Label.TextProperty, new Binding("BucketListItemPrice", stringFormat: "{0:C2}"));

            var bucketQuantityLabel = new Label
            {
                Margin = new Thickness(0, 0, 15, 5),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.End,
                TextColor = (Color)Application.Current.Resources["Droid_DefaultTextColor"]
            };
            AbsoluteLayout.SetLayoutBounds(bucketQuantityLabel, new Rectangle(0.95, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(bucketQuantityLabel, AbsoluteLayoutFlags.All);
            bucketQuantityLabel.SetBinding(IsVisibleProperty, new Binding("IsItemMultipleAddMode"));
            bucketQuantityLabel.SetBinding(Label.TextProperty, new Binding("BucketListQuantity",
                BindingMode.OneWay,
                converter: (IValueConverter)Resources["BucketQuantityConverter"]));

            var bucketBar = new AbsoluteLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = (Color)Application.Current.Resources["UWP_DefaultBackgroundColor"],
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    deleteBucketListButton,
                    addMultipleItemsButton,
                    bucketPriceLabel,
                    bucketQuantityLabel
                }
            };

            var bucketShadows = new Shadows
            {
                CornerRadius = 0,
                Shades = new ReadOnlyCollection<Shade>(new[]
                {
                    new Shade
                    {
                        Offset = new Point(0, -2),
                        Opacity = 0.15,
                        Color = (Color)Application.Current.Resources["UWP_DefaultTextColor"],
                        BlurRadius = 1
                    }
                }),
                Content = bucketBar
            };
            bucketShadows.SetBinding(IsVisibleProperty, new Binding("IsItemMultipleAddMode"));

            Content = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = (Color)Application.Current.Resources["Droid_DefaultBackgroundColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    mainLayout,
                    bucketShadows
                }
            };
        }
    }
}
