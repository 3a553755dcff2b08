using System.Globalization;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Sharpnado.Shades;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin {
    /// <summary>
    /// ItemsPage
    /// </summary>
    public partial class ItemsPage : global::Xamarin.Forms.ContentPage {
        private static bool IsUwpPlatform => Device.RuntimePlatform == Device.UWP;

        private static bool IsTabletIdiom => Device.Idiom == TargetIdiom.Tablet;

        /// <summary>
        /// Builds the card shown for one item in the list.
        /// </summary>
        private View CreateItemView()
        {
            var itemGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                ColumnDefinitions = ToColumnDefinitions("70,*,Auto"),
                ColumnSpacing = 0,
                RowDefinitions = ToRowDefinitions(IsUwpPlatform ? "20,20,20" : IsTabletIdiom ? "25,40,25" : "20,30,20"),
                RowSpacing = 0
            };

            itemGrid.Triggers.Add(CreateImageColumnTrigger("True", "70,*,Auto"));
            itemGrid.Triggers.Add(CreateImageColumnTrigger("False", "0,*,Auto"));

            var editTap = new TapGestureRecognizer();
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditItemCommand", source: this));
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            itemGrid.GestureRecognizers.Add(editTap);

            var roundImage = new CachedImage
            {
                Margin = new Thickness(0, 0, 15, 0),
                Aspect = Aspect.AspectFit,
                FadeAnimationEnabled = false,
                IsVisible = !IsUwpPlatform,
                LoadingDelay = 0
            };
            Grid.SetRow(roundImage, 0);
            Grid.SetRowSpan(roundImage, 3);
            Grid.SetColumn(roundImage, 0);
            roundImage.SetBinding(CachedImage.SourceProperty, "ImageUri");
            AddImageTriggers(roundImage);
            roundImage.Transformations.Add(new CircleTransformation());
            itemGrid.Children.Add(roundImage);

            var squareImage = new CachedImage
            {
                Margin = new Thickness(0, 0, 10, 0),
                Aspect = Aspect.AspectFit,
                FadeAnimationEnabled = false,
                HeightRequest = 60,
                IsVisible = IsUwpPlatform,
                LoadingDelay = 0,
                WidthRequest = 60
            };
            Grid.SetRowSpan(squareImage, 3);
            Grid.SetColumn(squareImage, 0);
            squareImage.SetBinding(CachedImage.SourceProperty, "ImageUri");
            AddImageTriggers(squareImage);
            itemGrid.Children.Add(squareImage);

            var codeLabel = new Label
            {
                Margin = IsUwpPlatform ? new Thickness(0, -3, 0, 0) : new Thickness(0),
                Padding = new Thickness(0, 0, 10, 0),
                FontSize = GetSmallFontSize(),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = (Color)FindStaticResource("LightTextColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(codeLabel, 0);
            Grid.SetColumn(codeLabel, 1);
            codeLabel.SetBinding(Label.TextProperty, "Code");
            itemGrid.Children.Add(codeLabel);

            var typeLabel = new Label
            {
                Margin = IsUwpPlatform ? new Thickness(0, -3, 0, 0) : new Thickness(0),
                Padding = new Thickness(0),
                FontAttributes = FontAttributes.Italic,
                FontSize = GetSmallFontSize(),
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = (Color)FindStaticResource("LightTextColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(typeLabel, 0);
            Grid.SetColumn(typeLabel, 2);
            typeLabel.SetBinding(Label.TextProperty, new Binding("ItemTypeName", BindingMode.OneWay));
            itemGrid.Children.Add(typeLabel);

            var nameLabel = new Label
            {
                Padding = new Thickness(0),
                FontAttributes = IsUwpPlatform ? FontAttributes.None : FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = !IsUwpPlatform && IsTabletIdiom ? (Style)FindStaticResource("LabelTablet") : null,
                TextColor = (Color)FindStaticResource(IsUwpPlatform ? "UWP_DefaultTextColor" : "Droid_AccentTextColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(nameLabel, 1);
            Grid.SetColumn(nameLabel, 1);
            Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            itemGrid.Children.Add(nameLabel);

            var categoryLabel = new Label
            {
                Margin = IsUwpPlatform ? new Thickness(0, 0, 0, -3) : new Thickness(0),
                Padding = new Thickness(0, 0, 10, 1),
                FontSize = GetSmallFontSize(),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = (Color)FindStaticResource("LightTextColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(categoryLabel, 2);
            Grid.SetColumn(categoryLabel, 1);
            categoryLabel.SetBinding(Label.TextProperty, "ItemCategoryName");
            itemGrid.Children.Add(categoryLabel);

            var priceView = new ContentView
            {
                Content = IsUwpPlatform ? CreateUwpPriceLabel() : CreateAndroidPriceLayout()
            };
            Grid.SetRow(priceView, 2);
            Grid.SetColumn(priceView, 2);
            itemGrid.Children.Add(priceView);

            var itemFrame = new Frame
            {
                Margin = IsUwpPlatform ? new Thickness(5) : new Thickness(0),
                Padding = new Thickness(10),
                CornerRadius = IsUwpPlatform ? 0 : 10,
                HasShadow = IsUwpPlatform,
                Style = (Style)FindStaticResource("TerminalPageItemsFrame"),
                Content = itemGrid
            };

            return new Shadows
            {
                Style = (Style)FindStaticResource("DialogShadows"),
                Content = itemFrame
            };
        }

        private View CreateUwpPriceLabel()
        {
            var priceLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, -3),
                Padding = new Thickness(0),
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = (Color)FindStaticResource("LightTextColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.End
            };
            priceLabel.SetBinding(Label.TextProperty, new Binding("RetailPrice", stringFormat: "{0:C2}"));
            return priceLabel;
        }

        private View CreateAndroidPriceLayout()
        {
            var priceLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.End
            };

            var currencyLabel = new Label
            {
                Margin = new Thickness(0, 2, 0, 0),
                Padding = new Thickness(0),
                FontSize = (double)FindStaticResource("CurrencySymbolFontSize"),
                TextColor = (Color)FindStaticResource("LightTextColor"),
                VerticalTextAlignment = TextAlignment.Center
            };
            currencyLabel.SetBinding(Label.TextProperty, new Binding("CurrencySymbol", source: NumberFormatInfo.CurrentInfo));
            priceLayout.Children.Add(currencyLabel);

            var priceLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 1),
                Padding = new Thickness(0),
                FontAttributes = FontAttributes.Bold,
                Style = (Style)FindStaticResource("LabelTablet"),
                TextColor = (Color)FindStaticResource("Droid_DarkTextColor"),
                VerticalTextAlignment = TextAlignment.End
            };
            priceLabel.SetBinding(Label.TextProperty, new Binding("RetailPrice", stringFormat: "{0:F2}"));
            priceLayout.Children.Add(priceLabel);

            return priceLayout;
        }

        private static DataTrigger CreateImageColumnTrigger(string showImages, string columns)
        {
            var trigger = new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("ShowItemImages", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ItemsPage))),
                Value = showImages
            };
            trigger.Setters.Add(new Setter { Property = Grid.ColumnDefinitionsProperty, Value = ToColumnDefinitions(columns) });
            return trigger;
        }

        private static void AddImageTriggers(CachedImage image)
        {
            var withoutImageTrigger = new DataTrigger(typeof(CachedImage))
            {
                Binding = new Binding("HasImage"),
                Value = "False"
            };
            withoutImageTrigger.Setters.Add(new Setter
            {
                Property = CachedImage.SourceProperty,
                Value = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("noImage.png")
            });
            image.Triggers.Add(withoutImageTrigger);

            var withImageTrigger = new DataTrigger(typeof(CachedImage))
            {
                Binding = new Binding("HasImage"),
                Value = "True"
            };
            withImageTrigger.Setters.Add(new Setter { Property = CachedImage.SourceProperty, Value = new Binding("ImageUri") });
            image.Triggers.Add(withImageTrigger);
        }

        private double GetSmallFontSize()
        {
            return IsUwpPlatform ? 11d : (double)FindStaticResource("Droid_SmallFontSize");
        }

        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private static ColumnDefinitionCollection ToColumnDefinitions(string columns)
        {
            return (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString(columns);
        }

        private static RowDefinitionCollection ToRowDefinitions(string rows)
        {
            return (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString(rows);
        }
    }
}
