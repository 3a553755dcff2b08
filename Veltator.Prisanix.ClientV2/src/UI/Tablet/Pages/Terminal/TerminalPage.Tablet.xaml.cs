/*
 * Builds in code the visual tree for one item tile on the tablet terminal page: a rounded frame
 * holding a grid with a circular item picture, two small coloured badge dots, the item name, and a
 * footer row with code and price. Each view binds partly to the item itself and partly, through a
 * FindAncestor relative binding, to the binding context of the enclosing ContentPage. That
 * page-level ShowItemImages flag drives DataTriggers that either put the badges and name beside
 * the picture column or spread the name across the full width. Each call creates a new,
 * independent tree and shares no views between tiles.
 */
using System.Globalization;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Tablet.Pages.Terminal
{
    public partial class TerminalPage : ContentPage
    {
        private sealed partial class ItemTemplateLoader
        {
            /// <summary>
            /// Builds the tile bottom-up: it creates the leaf views first, then the footer grid,
            /// then the content grid, and finally the frame that it returns. It reads styles,
            /// colours and font sizes from Application.Current.Resources while it runs, so those
            /// keys must already be loaded. A missing key makes the ResourceDictionary indexer
            /// throw, and a non-Color value makes the (Color) casts throw.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Item picture, sized 45 by 45 to match the fixed width of the first content
                // column. CircleTransformation crops it to a circle, and fading and loading delay
                // are switched off so tiles show at once while scrolling.
                var itemImage = new CachedImage
                {
                    Margin = 0,
                    HeightRequest = 45,
                    Aspect = Aspect.AspectFill,
                    FadeAnimationEnabled = false,
                    LoadingDelay = 0,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 45,
                    Triggers =
                    {
                        new DataTrigger(typeof(CachedImage))
                        {
                            // These two triggers cover both states of the item's HasImage flag.
                            // True points Source at the item's ImageUri, and false falls back to
                            // the bundled noImage.png.
                            Binding = new Binding("HasImage"),
                            Value = "True",
                            Setters =
                            {
                                new Setter
                                {
                                    // The setter's value is itself a binding, so while this
                                    // trigger is active the source follows ImageUri if it changes.
                                    Property = CachedImage.SourceProperty,
                                    Value = new Binding("ImageUri")
                                }
                            }
                        },
                        new DataTrigger(typeof(CachedImage))
                        {
                            Binding = new Binding("HasImage"),
                            Value = "False",
                            Setters =
                            {
                                new Setter
                                {
                                    // Fallback image when the item reports no picture of its own.
                                    Property = CachedImage.SourceProperty,
                                    Value = ImageSource.FromFile("noImage.png")
                                }
                            }
                        }
                    },
                    Transformations =
                    {
                        new CircleTransformation()
                    }
                };
                // Places the picture in the top-left cell, in the 45-wide column and the 50-high
                // name row.
                Grid.SetRow(itemImage, 0);
                Grid.SetColumn(itemImage, 0);
                // The picture is shown only while the page's ShowItemImages is true. The source is
                // the nearest ContentPage ancestor, so this stays unresolved until the tile sits
                // inside the page's visual tree.
                itemImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.ShowItemImages", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))));
                // Source is also bound locally to ImageUri, alongside the HasImage triggers above.
                itemImage.SetBinding(CachedImage.SourceProperty, new Binding("ImageUri"));

                // Special-offer badge: an 18 by 18 dot made from noImage.png, tinted solid and
                // cropped to a bordered circle. Its position depends on ShowItemImages through the
                // two triggers below.
                var specialOfferImage = new CachedImage
                {
                    Margin = 0,
                    HeightRequest = 18,
                    Aspect = Aspect.AspectFill,
                    FadeAnimationEnabled = false,
                    LoadingDelay = 0,
                    Source = "noImage.png",
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 18,
                    Triggers =
                    {
                        new DataTrigger(typeof(CachedImage))
                        {
                            // Reads the page flag again through the ancestor ContentPage, because
                            // the badge's own binding context is the item and not the page.
                            Binding = new Binding(path: "BindingContext.ShowItemImages", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))),
                            Value = "True",
                            Setters =
                            {
                                new Setter
                                {
                                    // With pictures shown, the badge sits in the picture cell at
                                    // bottom-left. The margin of -1 on the left and bottom pushes
                                    // it slightly past the picture's corner, so it overlays the
                                    // picture rather than taking its own space.
                                    Property = Grid.ColumnProperty,
                                    Value = 0
                                },
                                new Setter
                                {
                                    Property = Grid.RowProperty,
                                    Value = 0
                                },
                                new Setter
                                {
                                    Property = View.MarginProperty,
                                    Value = new Thickness(-1, 0, 0, -1)
                                },
                                new Setter
                                {
                                    Property = View.HorizontalOptionsProperty,
                                    Value = LayoutOptions.Start
                                },
                                new Setter
                                {
                                    Property = View.VerticalOptionsProperty,
                                    Value = LayoutOptions.End
                                }
                            }
                        },
                        new DataTrigger(typeof(CachedImage))
                        {
                            Binding = new Binding(path: "BindingContext.ShowItemImages", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))),
                            Value = "False",
                            Setters =
                            {
                                new Setter
                                {
                                    // With pictures hidden, the badge moves to the second column
                                    // at top-right. The negative top and right margins of -5 nudge
                                    // it out over the cell's corner.
                                    Property = Grid.ColumnProperty,
                                    Value = 1
                                },
                                new Setter
                                {
                                    Property = Grid.RowProperty,
                                    Value = 0
                                },
                                new Setter
                                {
                                    Property = View.VerticalOptionsProperty,
                                    Value = LayoutOptions.Start
                                },
                                new Setter
                                {
                                    Property = View.MarginProperty,
                                    Value = new Thickness(0, -5, -5, 0)
                                },
                                new Setter
                                {
                                    Property = View.HorizontalOptionsProperty,
                                    Value = LayoutOptions.End
                                },
                                new Setter
                                {
                                    Property = View.VerticalOptionsProperty,
                                    Value = LayoutOptions.Start
                                }
                            }
                        }
                    },
                    Transformations =
                    {
                        new TintTransformation()
                        {
                            // EnableSolidColor makes the tint replace the image's colours with a
                            // flat fill, so the picture only supplies the dot's shape. The circle
                            // transformation then adds the darker ring.
                            EnableSolidColor = true,
                            HexColor = "#FC8D55"
                        },
                        new CircleTransformation()
                        {
                            BorderHexColor = "#6B3920",
                            BorderSize = 30
                        }
                    }
                };
                // These are default grid coordinates only; whichever ShowItemImages trigger is
                // active overrides them.
                Grid.SetRow(specialOfferImage, 0);
                Grid.SetColumn(specialOfferImage, 0);
                // The badge appears only for items whose HasSpecialOffer is true, whatever the
                // trigger chose for its position.
                specialOfferImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasSpecialOffer"));

                // Residence-tax badge, built the same way as the special-offer badge but with a
                // yellow fill and ring.
                var residenceTaxImage = new CachedImage
                {
                    Margin = 0,
                    HeightRequest = 18,
                    Aspect = Aspect.AspectFill,
                    FadeAnimationEnabled = false,
                    LoadingDelay = 0,
                    Source = "noImage.png",
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 18,
                    Triggers =
                    {
                        new DataTrigger(typeof(CachedImage))
                        {
                            // Same page-level ShowItemImages lookup as for the special-offer
                            // badge, so both badges always move together.
                            Binding = new Binding(path: "BindingContext.ShowItemImages", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))),
                            Value = "True",
                            Setters =
                            {
                                new Setter
                                {
                                    // Same corner as the special-offer badge when pictures are
                                    // shown. Because it is added later to the grid's children, it
                                    // is drawn above that badge if both are visible.
                                    Property = Grid.ColumnProperty,
                                    Value = 0
                                },
                                new Setter
                                {
                                    Property = Grid.RowProperty,
                                    Value = 0
                                },
                                new Setter
                                {
                                    Property = View.MarginProperty,
                                    Value = new Thickness(-1, 0, 0, -1)
                                },
                                new Setter
                                {
                                    Property = View.HorizontalOptionsProperty,
                                    Value = LayoutOptions.Start
                                },
                                new Setter
                                {
                                    Property = View.VerticalOptionsProperty,
                                    Value = LayoutOptions.End
                                }
                            }
                        },
                        new DataTrigger(typeof(CachedImage))
                        {
                            Binding = new Binding(path: "BindingContext.ShowItemImages", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))),
                            Value = "False",
                            Setters =
                            {
                                new Setter
                                {
                                    // Pictures hidden: top-right of the second column, matching
                                    // the special-offer badge's placement exactly.
                                    Property = Grid.ColumnProperty,
                                    Value = 1
                                },
                                new Setter
                                {
                                    Property = Grid.RowProperty,
                                    Value = 0
                                },
                                new Setter
                                {
                                    Property = View.VerticalOptionsProperty,
                                    Value = LayoutOptions.Start
                                },
                                new Setter
                                {
                                    Property = View.MarginProperty,
                                    Value = new Thickness(0, -5, -5, 0)
                                },
                                new Setter
                                {
                                    Property = View.HorizontalOptionsProperty,
                                    Value = LayoutOptions.End
                                },
                                new Setter
                                {
                                    Property = View.VerticalOptionsProperty,
                                    Value = LayoutOptions.Start
                                }
                            }
                        }
                    },
                    Transformations =
                    {
                        new TintTransformation()
                        {
                            // Solid yellow fill, with the darker yellow ring added by the circle
                            // transformation below.
                            EnableSolidColor = true,
                            HexColor = "#FFFF80"
                        },
                        new CircleTransformation()
                        {
                            BorderHexColor = "#BCBC5E",
                            BorderSize = 30
                        }
                    }
                };
                // Default grid coordinates, overridden by the active trigger as for the other
                // badge.
                Grid.SetRow(residenceTaxImage, 0);
                Grid.SetColumn(residenceTaxImage, 0);
                // Visibility follows the item's IsResidenceTaxItem flag.
                residenceTaxImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsResidenceTaxItem"));

                // Item name, bold and truncated with an ellipsis after at most three lines within
                // a 50-high area. Its style comes from the LabelTablet resource; "as Style" leaves
                // Style null rather than throwing if that resource is some other type.
                var nameLabel = new Label
                {
                    Padding = 0,
                    FontAttributes = FontAttributes.Bold,
                    HeightRequest = 50,
                    HorizontalOptions = LayoutOptions.Fill,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    LineHeight = 1,
                    MaxLines = 3,
                    Style = Application.Current.Resources["LabelTablet"] as Style,
                    TextColor = (Color)Application.Current.Resources["Droid_AccentTextColor"],
                    VerticalOptions = LayoutOptions.Fill,
                    Triggers =
                    {
                        new DataTrigger(typeof(Label))
                        {
                            // The name label's grid cell depends on the page flag, so these
                            // triggers decide where the label sits.
                            Binding = new Binding("BindingContext.ShowItemImages", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))),
                            Value = "True",
                            Setters =
                            {
                                new Setter
                                {
                                    // Pictures shown: the name sits in the second column, beside
                                    // the picture, with a 15-unit gap from it.
                                    Property = Grid.ColumnProperty,
                                    Value = 1
                                },
                                new Setter
                                {
                                    Property = Grid.RowProperty,
                                    Value = 0
                                },
                                new Setter
                                {
                                    Property = View.MarginProperty,
                                    Value = new Thickness(15, 0, 0, 0)
                                }
                            }
                        },
                        new DataTrigger(typeof(Label))
                        {
                            Binding = new Binding("BindingContext.ShowItemImages", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))),
                            Value = "False",
                            Setters =
                            {
                                new Setter
                                {
                                    // Pictures hidden: the name starts in the first column and
                                    // spans both, taking the full tile width, and shifts up 5
                                    // units.
                                    Property = Grid.ColumnProperty,
                                    Value = 0
                                },
                                new Setter
                                {
                                    Property = Grid.ColumnSpanProperty,
                                    Value = 2
                                },
                                new Setter
                                {
                                    Property = Grid.RowProperty,
                                    Value = 0
                                },
                                new Setter
                                {
                                    Property = View.MarginProperty,
                                    Value = new Thickness(0, -5, 0, 0)
                                }
                            }
                        }
                    }
                };
                // Text comes from the item's Name.
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));

                // Small grey label for the item code; it is fixed at 20 high to match the footer
                // row and aligns its text to the bottom.
                var codeLabel = new Label
                {
                    Margin = 0,
                    Padding = 0,
                    FontSize = 10,
                    HeightRequest = 20,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.End,
                    TextColor = (Color)Application.Current.Resources["LightTextColor"]
                };
                // The code line can be switched off for every tile at once through the page's
                // ShowItemCode.
                codeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.ShowItemCode", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))));
                // StringFormat inserts the item's Code after the fixed prefix; for example, a code
                // of 1042 renders as that prefix followed by 1042.
                codeLabel.SetBinding(Label.TextProperty, new Binding("Code", stringFormat: "Šifra: {0}"));

                // Horizontal wrapper for the code label that fills the footer's first column. Its
                // right margin of 5 keeps the code text clear of the price.
                var codeLayout = new StackLayout
                {
                    Margin = new Thickness(0, 0, 5, 2),
                    Padding = 0,
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.Fill,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        codeLabel
                    }
                };
                // Footer-grid coordinates: the left, star-width column.
                Grid.SetRow(codeLayout, 0);
                Grid.SetColumn(codeLayout, 0);

                // Currency symbol in front of the price, with its font size read as a double from
                // the CurrencySymbolFontSize resource.
                var currencyLabel = new Label
                {
                    Margin = new Thickness(0, 2, 0, 0),
                    Padding = 0,
                    FontSize = (double)Application.Current.Resources["CurrencySymbolFontSize"],
                    HeightRequest = 20,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)Application.Current.Resources["LightTextColor"]
                };
                // Binds to the NumberFormatInfo.CurrentInfo object taken when this method runs.
                // That object raises no change notifications, so the symbol is the current
                // culture's symbol at template-creation time.
                currencyLabel.SetBinding(Label.TextProperty, new Binding("CurrencySymbol", source: NumberFormatInfo.CurrentInfo));

                // Price text in bold, dark and bottom-aligned so it lines up with the code label's
                // baseline area.
                var priceLabel = new Label
                {
                    Margin = new Thickness(0, 0, 0, 1),
                    Padding = 0,
                    FontAttributes = FontAttributes.Bold,
                    HeightRequest = 20,
                    Style = Application.Current.Resources["LabelTablet"] as Style,
                    TextColor = (Color)Application.Current.Resources["Droid_DarkTextColor"],
                    VerticalTextAlignment = TextAlignment.End
                };
                // F2 always shows two decimals: a DiscountedPrice of 12.5 renders as 12.50 and
                // 3.456 as 3.46, with the decimal separator taken from the formatting culture.
                priceLabel.SetBinding(Label.TextProperty, new Binding("DiscountedPrice", stringFormat: "{0:F2}"));

                // Keeps the symbol and the price side by side in one horizontal run.
                var priceLayout = new StackLayout
                {
                    Margin = 0,
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.Fill,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        currencyLabel,
                        priceLabel
                    }
                };
                // Second footer column, which is Auto width, so the price block only takes the
                // width its text needs.
                Grid.SetRow(priceLayout, 0);
                Grid.SetColumn(priceLayout, 1);

                // Footer split: the star column gives the code all leftover width, and the Auto
                // column fits the price. A long code is truncated before it can push the price
                // out.
                var footerGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    Children =
                    {
                        codeLayout,
                        priceLayout
                    }
                };
                // The footer takes the second content row and spans both content columns, so it
                // runs under the picture as well as the name.
                Grid.SetRow(footerGrid, 1);
                Grid.SetColumn(footerGrid, 0);
                Grid.SetColumnSpan(footerGrid, 2);

                // Main tile layout with a fixed 45-wide picture column and a star column for the
                // name. Its rows are 50 for the name area and 20 for the footer, matching the
                // HeightRequest of the views placed in them. The order of Children sets drawing
                // order, so the badges are drawn over the item picture.
                var contentGrid = new Grid
                {
                    Margin = 0,
                    Padding = 15,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 45 },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    ColumnSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = 50 },
                        new RowDefinition { Height = 20 }
                    },
                    RowSpacing = 5,
                    Children =
                    {
                        itemImage,
                        specialOfferImage,
                        residenceTaxImage,
                        nameLabel,
                        footerGrid
                    }
                };

                // Outer card with rounded corners of 10 and no shadow, fixed at 100 high; the
                // content grid supplies the 15-unit inner padding.
                var frame = new Frame
                {
                    Margin = 0,
                    Padding = 0,
                    CornerRadius = 10,
                    HasShadow = false,
                    HeightRequest = 100,
                    Content = contentGrid
                };
                // A tap runs the page's ItemSelectionCommand, found through the ContentPage
                // ancestor just like the display flags.
                frame.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.ItemSelectionCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))));
                // The "." path passes the tile's own binding context, the item, as the command
                // parameter.
                frame.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));
                // A long press runs a separate page command, ItemLongSelectionCommand, so tap and
                // long press can act differently on the same item.
                frame.SetBinding(TouchEffect.LongPressCommandProperty, new Binding("BindingContext.ItemLongSelectionCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))));
                // The long press also passes the item itself as its parameter.
                frame.SetBinding(TouchEffect.LongPressCommandParameterProperty, new Binding("."));

                // The frame is the root of the tile; everything built above is reachable only
                // through its Content.
                return frame;
            }
        }
    }
}
