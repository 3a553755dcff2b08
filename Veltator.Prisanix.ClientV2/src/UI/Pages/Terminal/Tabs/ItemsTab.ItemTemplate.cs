/*
 * Builds, in code, the visual tree for one item cell: a rounded frame holding a grid with a
 * circular item image, a small badge, a details stack (code, currency, price, name) and a round
 * quantity button. Page-level switches and commands are read through PageBinding, which finds the
 * nearest ContentPage ancestor and reads its BindingContext. Item values such as Name, Code,
 * ImageUri and BucketQuantity bind to the cell's own data context. Layout changes between image
 * and no-image modes through DataTriggers from ShowItemImagesTrigger, which compare the page's
 * ShowItemImages value with "True" or "False" and move columns, spans and margins.
 */
using System.Globalization;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Telerik.XamarinForms.Input;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal.Tabs
{
    public partial class ItemsTab : TabViewItem
    {
        private sealed partial class ItemTemplateLoader
        {
            /// <summary>
            /// Creates every element fresh and returns a new ContentView root on each call, so no
            /// view instance is shared between cells. Children are created, configured and then
            /// added to their parent, from the inner views out to the frame.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    Margin = new Thickness(0d),
                    Padding = new Thickness(15d),
                    CornerRadius = 10f,
                    HasShadow = false
                };
                // Tap and long-press commands come from the page's view model, while the "."
                // bindings pass the cell's own item as the command parameter, so the command knows
                // which item was touched.
                frame.SetBinding(TouchEffect.CommandProperty, PageBinding("BindingContext.ItemSelectionCommand"));
                frame.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
                frame.SetBinding(TouchEffect.LongPressCommandProperty, PageBinding("BindingContext.ItemLongSelectionCommand"));
                frame.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("."));
                // The style is a dynamic resource, so it follows resource changes at run time;
                // values set locally on the frame take precedence over the style's setters for the
                // same properties.
                frame.SetDynamicResource(VisualElement.StyleProperty, "TerminalPageItemsFrame");

                var grid = new Grid
                {
                    Margin = new Thickness(0d),
                    Padding = new Thickness(0d),
                    ColumnSpacing = 0d,
                    RowSpacing = 0d
                };
                // With images on, the grid gets a fixed 65-unit image column plus a star column;
                // rows are 29 and 36, which add up to 65, so the image area is square. With images
                // off, only one star column remains and the rows are unchanged.
                grid.Triggers.Add(ShowItemImagesTrigger(typeof(Grid), "True",
                    new Setter { Property = Grid.ColumnDefinitionsProperty, Value = new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("65,*") },
                    new Setter { Property = Grid.RowDefinitionsProperty, Value = new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("29,36") }));
                grid.Triggers.Add(ShowItemImagesTrigger(typeof(Grid), "False",
                    new Setter { Property = Grid.ColumnDefinitionsProperty, Value = new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*") },
                    new Setter { Property = Grid.RowDefinitionsProperty, Value = new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("29,36") }));

                // A 50x50 image in column 0 spanning both rows, so it sits in the 65x65 area and
                // is cropped to a circle by the transformation added below.
                var itemImage = new CachedImage
                {
                    Margin = new Thickness(0d),
                    Aspect = Aspect.AspectFill,
                    FadeAnimationEnabled = false,
                    HeightRequest = 50d,
                    LoadingDelay = 0,
                    WidthRequest = 50d
                };
                Grid.SetRow(itemImage, 0);
                Grid.SetRowSpan(itemImage, 2);
                Grid.SetColumn(itemImage, 0);
                // Hidden as a whole when the page turns images off, independent of the per-item
                // HasImage triggers.
                itemImage.SetBinding(VisualElement.IsVisibleProperty, PageBinding("BindingContext.ShowItemImages"));
                itemImage.SetBinding(CachedImage.SourceProperty, new Binding("ImageUri"));
                // The HasImage triggers decide the source: while HasImage matches "True" the
                // source stays bound to ImageUri, and while it matches "False" the bundled
                // noImage.png is shown instead.
                itemImage.Triggers.Add(new DataTrigger(typeof(CachedImage))
                {
                    Binding = new Binding("HasImage"),
                    Value = "True",
                    Setters = { new Setter { Property = CachedImage.SourceProperty, Value = new Binding("ImageUri") } }
                });
                itemImage.Triggers.Add(new DataTrigger(typeof(CachedImage))
                {
                    Binding = new Binding("HasImage"),
                    Value = "False",
                    Setters = { new Setter { Property = CachedImage.SourceProperty, Value = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("noImage.png") } }
                });
                itemImage.Transformations.Add(new CircleTransformation());
                grid.Children.Add(itemImage);

                // An 18x18 badge anchored at the bottom-left of column 0; the -1 left and bottom
                // margins move it one unit past that corner. No row is set, so it starts at row 0
                // and spans both rows.
                var specialOfferBadge = new CachedImage
                {
                    Margin = new Thickness(-1d, 0d, 0d, -1d),
                    Aspect = Aspect.AspectFill,
                    FadeAnimationEnabled = false,
                    HeightRequest = 18d,
                    HorizontalOptions = LayoutOptions.Start,
                    LoadingDelay = 0,
                    VerticalOptions = LayoutOptions.End,
                    WidthRequest = 18d
                };
                Grid.SetRowSpan(specialOfferBadge, 2);
                Grid.SetColumn(specialOfferBadge, 0);
                // Shown only for items whose HasSpecialOffer is true.
                specialOfferBadge.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasSpecialOffer"));
                // The source is always the same placeholder image; the tint transformation paints
                // it one solid color and the circle transformation then adds a thick border, in
                // the order they are added.
                specialOfferBadge.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("noImage.png"));
                specialOfferBadge.Transformations.Add(new TintTransformation { EnableSolidColor = true, HexColor = "#FC8D55" });
                specialOfferBadge.Transformations.Add(new CircleTransformation { BorderHexColor = "#6B3920", BorderSize = 30d });
                grid.Children.Add(specialOfferBadge);

                var details = new StackLayout
                {
                    Margin = new Thickness(0d),
                    Padding = new Thickness(0d),
                    Spacing = 0d
                };
                // Without images the details start at column 0 with no margin; with images they
                // move to column 1 with a 10-unit left gap from the image.
                details.Triggers.Add(ShowItemImagesTrigger(typeof(StackLayout), "False",
                    new Setter { Property = Grid.ColumnProperty, Value = 0 },
                    new Setter { Property = Grid.ColumnSpanProperty, Value = 3 },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0d) }));
                details.Triggers.Add(ShowItemImagesTrigger(typeof(StackLayout), "True",
                    new Setter { Property = Grid.ColumnProperty, Value = 1 },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(10d, 0d, 0d, 0d) }));

                // Horizontal header row; the 5-unit bottom padding separates it from the name
                // below.
                var header = new StackLayout
                {
                    Margin = new Thickness(0d),
                    Padding = new Thickness(0d, 0d, 0d, 5d),
                    Orientation = StackOrientation.Horizontal
                };

                var codeCaption = new Label
                {
                    MinimumWidthRequest = 45d,
                    Text = "Šifra:",
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.End
                };
                codeCaption.SetDynamicResource(Label.FontSizeProperty, "Droid_SmallFontSize");
                // Caption and code value share the ShowItemCode binding, so they appear and
                // disappear together.
                codeCaption.SetBinding(VisualElement.IsVisibleProperty, PageBinding("BindingContext.ShowItemCode"));
                codeCaption.SetDynamicResource(Label.TextColorProperty, "LightTextColor");
                header.Children.Add(codeCaption);

                var codeLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.End
                };
                codeLabel.SetDynamicResource(Label.FontSizeProperty, "Droid_SmallFontSize");
                codeLabel.SetBinding(VisualElement.IsVisibleProperty, PageBinding("BindingContext.ShowItemCode"));
                codeLabel.SetBinding(Label.TextProperty, new Binding("Code"));
                codeLabel.SetDynamicResource(Label.TextColorProperty, "LightTextColor");
                header.Children.Add(codeLabel);

                // EndAndExpand pushes the currency symbol, and the price after it, to the right
                // end of the header.
                var currencyLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    MinimumWidthRequest = 20d,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.End
                };
                currencyLabel.SetDynamicResource(Label.FontSizeProperty, "Droid_SmallestFontSize");
                // The source is the NumberFormatInfo that is current when the template is built,
                // so the symbol reflects the culture at that moment.
                currencyLabel.SetBinding(Label.TextProperty, new Binding("CurrencySymbol", source: NumberFormatInfo.CurrentInfo));
                currencyLabel.SetDynamicResource(Label.TextColorProperty, "LightTextColor");
                header.Children.Add(currencyLabel);

                var priceLabel = new Label
                {
                    Margin = new Thickness(0d, 0d, 0d, -2d),
                    FontAttributes = FontAttributes.Bold,
                    MinimumWidthRequest = 45d,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.End
                };
                // Formatted to two decimals, for example a DiscountedPrice of 12.5 displays as
                // 12.50, using the current culture's decimal separator.
                priceLabel.SetBinding(Label.TextProperty, new Binding("DiscountedPrice", stringFormat: "{0:F2}"));
                priceLabel.SetDynamicResource(Label.TextColorProperty, "Droid_DarkTextColor");
                header.Children.Add(priceLabel);

                details.Children.Add(header);

                // At most two lines, cut off with an ellipsis at the end; the -3 top margin pulls
                // it up toward the header and 40 units are kept free on the right.
                var nameLabel = new Label
                {
                    Margin = new Thickness(0d, -3d, 40d, 0d),
                    FontAttributes = FontAttributes.Bold,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    LineHeight = 1d,
                    MaxLines = 2
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                nameLabel.SetDynamicResource(Label.TextColorProperty, "Droid_AccentTextColor");
                // These setters assign the grid's attached properties, but the label's direct
                // parent is the details StackLayout.
                nameLabel.Triggers.Add(ShowItemImagesTrigger(typeof(Label), "True",
                    new Setter { Property = Grid.ColumnProperty, Value = 1 },
                    new Setter { Property = Grid.RowProperty, Value = 1 }));
                nameLabel.Triggers.Add(ShowItemImagesTrigger(typeof(Label), "False",
                    new Setter { Property = Grid.ColumnProperty, Value = 0 },
                    new Setter { Property = Grid.ColumnSpanProperty, Value = 2 },
                    new Setter { Property = Grid.RowProperty, Value = 0 },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand }));
                details.Children.Add(nameLabel);

                grid.Children.Add(details);

                // A 36x36 button with corner radius 18 (half its size), so it renders as a circle;
                // it sits in row 1 and is pushed to the right end of column 1.
                var bucketButton = new RadButton
                {
                    Margin = new Thickness(0d),
                    HeightRequest = 36d,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 36d
                };
                Grid.SetRow(bucketButton, 1);
                Grid.SetRowSpan(bucketButton, 2);
                Grid.SetColumn(bucketButton, 1);
                bucketButton.SetValue(Button.PaddingProperty, new Thickness(0d));
                // Press feedback: a 50 ms linear animation that scales the button to 0.7 and drops
                // its opacity to 0.9 while pressed.
                bucketButton.SetValue(TouchEffect.AnimationDurationProperty, 50);
                bucketButton.SetValue(TouchEffect.AnimationEasingProperty, Easing.Linear);
                bucketButton.SetValue(TouchEffect.PressedOpacityProperty, 0.9);
                bucketButton.SetValue(TouchEffect.PressedScaleProperty, 0.7);
                // Color components are in the 0 to 1 range for red, green, blue and alpha, with
                // alpha 1 making the background fully opaque.
                bucketButton.SetValue(VisualElement.BackgroundColorProperty, new Color(0.9058823585510254, 0.9450980424880981, 0.9921568632125854, 1d));
                bucketButton.SetValue(Button.CornerRadiusProperty, 18);
                bucketButton.SetValue(Button.FontAttributesProperty, FontAttributes.Bold);
                bucketButton.SetValue(Button.FontSizeProperty, 15d);
                // Visible only when HasBucketQuantity is true; the text is bound two-way to
                // BucketQuantity.
                bucketButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasBucketQuantity"));
                bucketButton.SetBinding(Button.TextProperty, new Binding("BucketQuantity", BindingMode.TwoWay));
                bucketButton.SetDynamicResource(Button.TextColorProperty, "Droid_AccentTextColor");
                // Without images the grid has one column, and the span of 2 keeps the button
                // starting from column 1 with room to extend.
                bucketButton.Triggers.Add(ShowItemImagesTrigger(typeof(RadButton), "False",
                    new Setter { Property = Grid.ColumnSpanProperty, Value = 2 }));
                // Runs a zero-duration linear fade whenever the button raises MeasureInvalidated.
                bucketButton.Behaviors.Add(new AnimationBehavior
                {
                    EventName = "MeasureInvalidated",
                    AnimationType = new FadeAnimation { Easing = Easing.Linear, Duration = 0 }
                });
                grid.Children.Add(bucketButton);

                frame.Content = grid;

                // The frame is wrapped in a ContentView, and that wrapper is the object returned
                // to the caller.
                var root = new ContentView { Content = frame };
                return root;
            }

            /// <summary>
            /// Makes a binding whose source is the nearest ContentPage ancestor, so paths starting
            /// with "BindingContext." read the page's view model rather than the cell's item.
            /// </summary>
            private static Binding PageBinding(string path)
            {
                return new Binding(path, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage)));
            }

            /// <summary>
            /// Builds a DataTrigger on the page's ShowItemImages value; its setters apply while
            /// that value matches the given value and are undone when it no longer does. Callers
            /// pair one "True" and one "False" trigger per element so that each mode sets its own
            /// layout.
            /// </summary>
            private static DataTrigger ShowItemImagesTrigger(System.Type targetType, string value, params Setter[] setters)
            {
                var trigger = new DataTrigger(targetType)
                {
                    Binding = PageBinding("BindingContext.ShowItemImages"),
                    Value = value
                };
                // Setters are added in the order given; each call builds a new trigger around the
                // setter instances passed in.
                foreach (var setter in setters)
                {
                    trigger.Setters.Add(setter);
                }
                return trigger;
            }
        }
    }
}
