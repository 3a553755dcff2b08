/*
 * Builds in code the list row for one invoice terminal item. The row is a rounded card holding an
 * image, badges, code, price, name and quantity, next to a narrow column with delete and options
 * buttons. Bindings with no explicit source read the row's own BindingContext, the item, through
 * the `TerminalItem` property paths. Page-wide switches and commands go through `PageBinding`,
 * which finds the enclosing `ContentPage` and reads its BindingContext. Most layout differences
 * come from paired data triggers on `ShowItemImages`. Colors, font sizes, styles and a converter
 * come from `FindResource` while the tree is being built.
 */
using System.Globalization;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Telerik.XamarinForms.Input;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal.Tabs
{
    public partial class InvoiceTab : TabViewItem
    {
        /// <summary>
        /// Builds a new, independent view tree on every call, so no trigger, collection or label is
        /// shared between rows. The data triggers below come in True/False pairs on the same
        /// boolean path, so one member of each pair is active once the bound value is known.
        /// </summary>
        private View CreateTerminalItemView()
        {
            // The card takes the star column and the action buttons take a fixed 50-wide column.
            // The single 95-high row matches the card's content: the frame padding of 15 top and
            // bottom leaves 65, which equals the item grid's 29 plus 36 rows.
            var root = new Grid
            {
                ColumnSpacing = 15,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 50 }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 95 }
                }
            };

            // Tapping anywhere on the row opens the item dialog, the same command the options
            // button uses. The parameter path "." passes the row's bound item itself.
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, PageBinding("BindingContext.OpenTerminalItemDialogCommand"));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            root.GestureRecognizers.Add(tap);

            var itemGrid = new Grid
            {
                Margin = 0,
                Padding = 0,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            // With images shown, a 65-wide column for the picture sits before the star text
            // column. Both triggers set the same two rows of 29 and 36, so only the column layout
            // differs between the two modes.
            itemGrid.Triggers.Add(new DataTrigger(typeof(Grid))
            {
                Binding = PageBinding("BindingContext.ShowItemImages"),
                Value = "True",
                Setters =
                {
                    new Setter
                    {
                        // Each setter gets its own new collection instance here, created per row,
                        // so modifying one row's grid definitions never touches another row.
                        Property = Grid.ColumnDefinitionsProperty,
                        Value = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition { Width = 65 },
                            new ColumnDefinition { Width = GridLength.Star }
                        }
                    },
                    new Setter
                    {
                        Property = Grid.RowDefinitionsProperty,
                        Value = new RowDefinitionCollection
                        {
                            new RowDefinition { Height = 29 },
                            new RowDefinition { Height = 36 }
                        }
                    }
                }
            });
            // Without images the grid collapses to a single star column, so the text can use the
            // full card width.
            itemGrid.Triggers.Add(new DataTrigger(typeof(Grid))
            {
                Binding = PageBinding("BindingContext.ShowItemImages"),
                Value = "False",
                Setters =
                {
                    new Setter
                    {
                        Property = Grid.ColumnDefinitionsProperty,
                        Value = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition { Width = GridLength.Star }
                        }
                    },
                    new Setter
                    {
                        Property = Grid.RowDefinitionsProperty,
                        Value = new RowDefinitionCollection
                        {
                            new RowDefinition { Height = 29 },
                            new RowDefinition { Height = 36 }
                        }
                    }
                }
            });

            // The circular picture is 50 by 50, inside the 65-wide first column and spanning both
            // rows. It appears only while the page's ShowItemImages is true.
            var itemImage = new CachedImage
            {
                Margin = 0,
                Aspect = Aspect.AspectFill,
                FadeAnimationEnabled = false,
                HeightRequest = 50,
                LoadingDelay = 0,
                WidthRequest = 50
            };
            Grid.SetRow(itemImage, 0);
            Grid.SetRowSpan(itemImage, 2);
            Grid.SetColumn(itemImage, 0);
            itemImage.SetBinding(VisualElement.IsVisibleProperty, PageBinding("BindingContext.ShowItemImages"));
            // This base binding is the source whenever neither HasImage trigger below is active.
            // While HasImage is true the trigger rebinds to ImageUri; while it is false the local
            // placeholder file replaces the URI.
            itemImage.SetBinding(CachedImage.SourceProperty, nameof(TerminalItem.ImageUri));
            itemImage.Triggers.Add(new DataTrigger(typeof(CachedImage))
            {
                Binding = new Binding("HasImage"),
                Value = "True",
                Setters =
                {
                    new Setter { Property = CachedImage.SourceProperty, Value = new Binding("ImageUri") }
                }
            });
            itemImage.Triggers.Add(new DataTrigger(typeof(CachedImage))
            {
                Binding = new Binding("HasImage"),
                Value = "False",
                Setters =
                {
                    new Setter { Property = CachedImage.SourceProperty, Value = ImageSource.FromFile("noImage.png") }
                }
            });
            // Crops the loaded image, or the placeholder, to a circle after loading.
            itemImage.Transformations.Add(new CircleTransformation());
            itemGrid.Children.Add(itemImage);

            // Two flag badges overlay the bottom-left of the image column, each visible when its
            // item property is true. The first is for a special offer and the second for a
            // residence tax item, each with its own fill and border color.
            itemGrid.Children.Add(CreateBadge(nameof(TerminalItem.HasSpecialOffer), "#FC8D55", "#6B3920"));
            itemGrid.Children.Add(CreateBadge(nameof(TerminalItem.IsResidenceTaxItem), "#FFFF80", "#BCBC5E"));

            // The text column stacks the code/price line above the item name. Its grid placement
            // depends on the image mode set by the two triggers below.
            var textStack = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Spacing = 0
            };
            // In no-image mode the stack starts at column 0 with no margin and a span of 3.
            textStack.Triggers.Add(new DataTrigger(typeof(StackLayout))
            {
                Binding = PageBinding("BindingContext.ShowItemImages"),
                Value = "False",
                Setters =
                {
                    new Setter { Property = Grid.ColumnProperty, Value = 0 },
                    new Setter { Property = Grid.ColumnSpanProperty, Value = 3 },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(0) }
                }
            });
            // In image mode the stack moves into the second column, with a 10-unit left gap from
            // the picture.
            textStack.Triggers.Add(new DataTrigger(typeof(StackLayout))
            {
                Binding = PageBinding("BindingContext.ShowItemImages"),
                Value = "True",
                Setters =
                {
                    new Setter { Property = Grid.ColumnProperty, Value = 1 },
                    new Setter { Property = View.MarginProperty, Value = new Thickness(10, 0, 0, 0) }
                }
            });

            // A horizontal line holding the code caption, the code, the currency symbol and the
            // amount, with 5 units of bottom padding above the name.
            var detailsStack = new StackLayout
            {
                Margin = 0,
                Padding = new Thickness(0, 0, 0, 5),
                Orientation = StackOrientation.Horizontal
            };

            // Caption and value for the item code are shown or hidden together by the page's
            // ShowItemCode flag. The minimum width keeps the caption from being squeezed by a long
            // code.
            var codeCaptionLabel = new Label
            {
                FontSize = (double)FindResource("Droid_SmallFontSize"),
                MinimumWidthRequest = 45,
                Text = "Šifra:",
                TextColor = (Color)FindResource("LightTextColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.End
            };
            codeCaptionLabel.SetBinding(VisualElement.IsVisibleProperty, PageBinding("BindingContext.ShowItemCode"));
            detailsStack.Children.Add(codeCaptionLabel);

            var codeLabel = new Label
            {
                FontSize = (double)FindResource("Droid_SmallFontSize"),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = (Color)FindResource("LightTextColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.End
            };
            codeLabel.SetBinding(VisualElement.IsVisibleProperty, PageBinding("BindingContext.ShowItemCode"));
            codeLabel.SetBinding(Label.TextProperty, nameof(TerminalItem.Code));
            detailsStack.Children.Add(codeLabel);

            // EndAndExpand takes the spare width in the horizontal stack, which pushes the
            // currency symbol and the amount that follows it to the right edge.
            var currencyLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 1),
                FontSize = (double)FindResource("Droid_SmallestFontSize"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                MinimumWidthRequest = 20,
                TextColor = (Color)FindResource("LightTextColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.End
            };
            // The symbol comes from the current culture's number format, bound to the
            // `NumberFormatInfo` instance current when the row is built.
            currencyLabel.SetBinding(Label.TextProperty, new Binding(nameof(NumberFormatInfo.CurrencySymbol), source: NumberFormatInfo.CurrentInfo));
            detailsStack.Children.Add(currencyLabel);

            // The negative bottom margin pulls the bold amount down slightly, so it lines up with
            // the smaller bottom-aligned labels beside it.
            var amountLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, -2),
                FontAttributes = FontAttributes.Bold,
                MinimumWidthRequest = 45,
                TextColor = (Color)FindResource("Droid_DarkTextColor"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.End
            };
            // A discounted item shows its amount in green, while the paired False trigger restores
            // the dark resource color.
            amountLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("HasDiscount"),
                Value = "True",
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#1DAC05") }
                }
            });
            amountLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("HasDiscount"),
                Value = "False",
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = FindResource("Droid_DarkTextColor") }
                }
            });
            // Changed prices get a "* " prefix, and both formats use two decimals. For example, an
            // Amount of 12.5 renders as "* 12.50" when IsPriceChanged is true and "12.50" when it
            // is false.
            amountLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsPriceChanged"),
                Value = "True",
                Setters =
                {
                    new Setter { Property = Label.TextProperty, Value = new Binding("Amount", stringFormat: "* {0:F2}") }
                }
            });
            amountLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsPriceChanged"),
                Value = "False",
                Setters =
                {
                    new Setter { Property = Label.TextProperty, Value = new Binding("Amount", stringFormat: "{0:F2}") }
                }
            });
            detailsStack.Children.Add(amountLabel);
            textStack.Children.Add(detailsStack);

            // The name is bold and capped at two lines with tail truncation, with 40 units kept
            // free on the right. The negative top margin tucks it closer to the details line.
            var nameLabel = new Label
            {
                Margin = new Thickness(0, -3, 40, 0),
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                TextColor = (Color)FindResource("Droid_AccentTextColor")
            };
            // In image mode the name's grid attached properties point to column 1, row 1. In
            // no-image mode they point to column 0 with a span of 2, row 0, and the name starts at
            // the left and expands.
            nameLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = PageBinding("BindingContext.ShowItemImages"),
                Value = "True",
                Setters =
                {
                    new Setter { Property = Grid.ColumnProperty, Value = 1 },
                    new Setter { Property = Grid.RowProperty, Value = 1 }
                }
            });
            nameLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = PageBinding("BindingContext.ShowItemImages"),
                Value = "False",
                Setters =
                {
                    new Setter { Property = Grid.ColumnProperty, Value = 0 },
                    new Setter { Property = Grid.ColumnSpanProperty, Value = 2 },
                    new Setter { Property = Grid.RowProperty, Value = 0 },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand }
                }
            });
            // A "* " prefix marks a changed name. Because the binding is OneTime, the text is read
            // when the trigger's setter applies, not on every later Name change.
            nameLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsNameChanged"),
                Value = "True",
                Setters =
                {
                    new Setter { Property = Label.TextProperty, Value = new Binding("Name", BindingMode.OneTime, stringFormat: "* {0}") }
                }
            });
            nameLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsNameChanged"),
                Value = "False",
                Setters =
                {
                    new Setter { Property = Label.TextProperty, Value = new Binding("Name", BindingMode.OneTime, stringFormat: "{0}") }
                }
            });
            textStack.Children.Add(nameLabel);
            itemGrid.Children.Add(textStack);

            // The quantity button shows the bound Quantity, and its font size comes from Quantity
            // through a converter resource. Pressing it opens the quantity dialog, passing the
            // row's item as the parameter.
            var quantityButton = new RadButton
            {
                Margin = 0,
                Padding = 0,
                BackgroundColor = Color.FromHex("#E7F1FD"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.End,
                Style = (Style)FindResource("RadButtonTablet"),
                TextColor = (Color)FindResource("Droid_AccentTextColor"),
                VerticalOptions = LayoutOptions.Start
            };
            // In the item grid the button sits in column 1, starting at row 1 with a span of 2. In
            // no-image mode its span becomes 2 through the trigger below.
            Grid.SetRow(quantityButton, 1);
            Grid.SetRowSpan(quantityButton, 2);
            Grid.SetColumn(quantityButton, 1);
            // Press feedback for the button is a 50 ms linear animation down to 0.9 opacity and
            // 0.9 scale.
            quantityButton.SetValue(TouchEffect.AnimationDurationProperty, 50);
            quantityButton.SetValue(TouchEffect.AnimationEasingProperty, Easing.Linear);
            quantityButton.SetValue(TouchEffect.PressedOpacityProperty, 0.9);
            quantityButton.SetValue(TouchEffect.PressedScaleProperty, 0.9);
            quantityButton.SetBinding(Button.CommandProperty, PageBinding("BindingContext.OpenQuantityDialogCommand"));
            quantityButton.SetBinding(Button.CommandParameterProperty, ".");
            quantityButton.SetBinding(Button.FontSizeProperty, new Binding(nameof(TerminalItem.Quantity), converter: (IValueConverter)FindResource("QuantityFontSizeConverter")));
            quantityButton.SetBinding(Button.TextProperty, new Binding(nameof(TerminalItem.Quantity), BindingMode.OneWay));
            quantityButton.Triggers.Add(new DataTrigger(typeof(RadButton))
            {
                Binding = PageBinding("BindingContext.ShowItemImages"),
                Value = "False",
                Setters =
                {
                    new Setter { Property = Grid.ColumnSpanProperty, Value = 2 }
                }
            });
            // Each time the button raises MeasureInvalidated, such as when its text changes size,
            // this behavior runs a linear fade animation of zero duration.
            quantityButton.Behaviors.Add(new AnimationBehavior
            {
                EventName = "MeasureInvalidated",
                AnimationType = new FadeAnimation
                {
                    Easing = Easing.Linear,
                    Duration = 0
                }
            });
            itemGrid.Children.Add(quantityButton);

            // The card frame wraps the item grid with 15 units of padding and rounded corners. Its
            // look beyond these values comes from the TerminalPageItemsFrame style resource.
            var itemFrame = new Frame
            {
                Margin = 0,
                Padding = 15,
                CornerRadius = 10,
                HasShadow = false,
                Style = (Style)FindResource("TerminalPageItemsFrame"),
                Content = itemGrid
            };
            Grid.SetColumn(itemFrame, 0);
            root.Children.Add(itemFrame);

            // The right-hand column stacks, from top to bottom, the delete button, a faint 1-unit
            // divider and the options button.
            var actionsStack = new StackLayout();

            var deleteButton = new ImageButton
            {
                Margin = 0,
                Padding = 5,
                BackgroundColor = Color.Transparent,
                Source = ImageSource.FromFile("trash.xml"),
                VerticalOptions = LayoutOptions.Start
            };
            // The action buttons use stronger press feedback than the quantity button: 0.7 opacity
            // with cubic easing.
            deleteButton.SetValue(TouchEffect.AnimationDurationProperty, 50);
            deleteButton.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
            deleteButton.SetValue(TouchEffect.PressedOpacityProperty, 0.7);
            deleteButton.SetValue(TouchEffect.PressedScaleProperty, 0.9);
            // Delete sends the row's item to the page's DeleteTerminalListItemCommand.
            deleteButton.SetBinding(ImageButton.CommandProperty, PageBinding("BindingContext.DeleteTerminalListItemCommand"));
            deleteButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            actionsStack.Children.Add(deleteButton);

            actionsStack.Children.Add(new BoxView
            {
                Margin = 0,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.Center,
                Opacity = 0.1,
                Color = Color.Black
            });

            // The options image is rotated a quarter turn counter-clockwise. It opens the same
            // item dialog as tapping the row.
            var optionsButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                Rotation = -90,
                Source = ImageSource.FromFile("threedots.xml"),
                VerticalOptions = LayoutOptions.Start
            };
            optionsButton.SetValue(TouchEffect.AnimationDurationProperty, 50);
            optionsButton.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
            optionsButton.SetValue(TouchEffect.PressedOpacityProperty, 0.7);
            optionsButton.SetValue(TouchEffect.PressedScaleProperty, 0.9);
            optionsButton.SetBinding(ImageButton.CommandProperty, PageBinding("BindingContext.OpenTerminalItemDialogCommand"));
            optionsButton.SetBinding(ImageButton.CommandParameterProperty, ".");
            actionsStack.Children.Add(optionsButton);

            var actionsFrame = new Frame
            {
                Padding = 10,
                CornerRadius = 10,
                HasShadow = false,
                Content = actionsStack
            };
            Grid.SetColumn(actionsFrame, 1);
            root.Children.Add(actionsFrame);

            return root;
        }

        /// <summary>
        /// Builds an 18 by 18 status dot in the bottom-left corner of column 0, spanning both rows,
        /// with the -1 margins nudging it one unit out at the left and bottom. The placeholder
        /// image is tinted to a solid color first and then cut to a circle with a border. The
        /// transformations run in the order they are added, so the border is applied after the
        /// tint. `visibilityPath` must name a boolean on the row's item, because it is bound
        /// directly to IsVisible.
        /// </summary>
        private static CachedImage CreateBadge(string visibilityPath, string tintColor, string borderColor)
        {
            var badge = new CachedImage
            {
                Margin = new Thickness(-1, 0, 0, -1),
                Aspect = Aspect.AspectFill,
                FadeAnimationEnabled = false,
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.Start,
                LoadingDelay = 0,
                Source = ImageSource.FromFile("noImage.png"),
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 18
            };
            Grid.SetRowSpan(badge, 2);
            Grid.SetColumn(badge, 0);
            badge.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            badge.Transformations.Add(new TintTransformation { EnableSolidColor = true, HexColor = tintColor });
            badge.Transformations.Add(new CircleTransformation { BorderHexColor = borderColor, BorderSize = 30 });
            return badge;
        }

        /// <summary>
        /// Reaches page-level state from inside a row: the ancestor search finds the nearest
        /// `ContentPage`, so paths begin with "BindingContext." to read the page's view model. The
        /// binding only resolves once the row is inside that page's visual tree.
        /// </summary>
        private static Binding PageBinding(string path)
        {
            return new Binding(path, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage)));
        }

        /// <summary>
        /// Walks up from this tab through its Parent chain and returns the first match in any
        /// VisualElement's Resources. Ancestors that are not visual elements are skipped, but the
        /// walk continues through them. Lookups happen while the row is being built, so they depend
        /// on where the tab is attached at that moment. Keys not found on that chain fall back to
        /// the application's resources, read through the indexer without a presence check.
        /// </summary>
        private object FindResource(string key)
        {
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && visual.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
            }

            return Application.Current.Resources[key];
        }
    }
}
