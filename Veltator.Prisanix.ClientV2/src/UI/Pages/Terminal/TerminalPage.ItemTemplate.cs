/*
 * Builds in code the view for one item cell on the terminal page: a shadowed frame around a grid
 * that holds an image, a name, a code and a discounted price. Data triggers bound to the page's
 * ShowItemImages switch the grid between an image-plus-text layout and a text-only one. Other
 * triggers bound to the item recolor the frame and name and swap the image for a placeholder.
 * Helpers supply the shared page-level binding, build triggers from setters, and look up styles,
 * colors and converters in page resources first, then in application resources.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FFImageLoading.Forms;
using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal
{
    public partial class TerminalPage : ContentPage
    {
        /// <summary>
        /// Each call builds new views nested Shadows &gt; Frame &gt; Grid &gt; (image, name label,
        /// details grid) and returns the outer Shadows. Bindings without a source read the item in
        /// the cell's binding context. Those using source: this or a FindAncestor source read the
        /// page's BindingContext instead.
        /// </summary>
        private object LoadItemTemplate()
        {
            // One shade: 3 units down, blur 2, black at 20% opacity.
            var shadows = new Shadows
            {
                CornerRadius = 0,
                Shades = new ReadOnlyCollection<Shade>(new List<Shade>
                {
                    new Shade { Offset = new Point(0, 3), Opacity = 0.2, Color = Color.Black, BlurRadius = 2d }
                })
            };

            // If the style key is missing, GetStaticResource returns null and the frame keeps its
            // default style.
            var frame = new Frame { Style = (Style)GetStaticResource("TerminalPageItemsFrame") };
            // Gives the whole cell a different background while the item's IsResidenceTaxItem
            // matches "True".
            frame.Triggers.Add(CreateDataTrigger(typeof(Frame), new Binding("IsResidenceTaxItem"), "True",
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#ffffe0") }));

            var tap = new TapGestureRecognizer();
            // The frame's own context is the item, so the command is read from the page's view
            // model through source: this. Binding "." passes the tapped item itself as the
            // parameter.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ItemSelectionCommand", source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            frame.GestureRecognizers.Add(tap);

            var layout = new Grid { Padding = new Thickness(1d) };
            // No definitions are set outside these triggers, so the grid's shape comes from the
            // matching trigger. With images, a 65-wide image column sits beside a star column;
            // both layouts use rows of 45 and 20.
            layout.Triggers.Add(CreateDataTrigger(typeof(Grid), CreateShowItemImagesBinding(), "True",
                new Setter
                {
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
                        new RowDefinition { Height = 45 },
                        new RowDefinition { Height = 20 }
                    }
                }));
            // Without images there is one star column, so the name and details take the full
            // width.
            layout.Triggers.Add(CreateDataTrigger(typeof(Grid), CreateShowItemImagesBinding(), "False",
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
                        new RowDefinition { Height = 45 },
                        new RowDefinition { Height = 20 }
                    }
                }));

            // Height 65 equals the two rows (45 + 20) it spans, and width 65 matches the image
            // column.
            var image = new CachedImage
            {
                Margin = new Thickness(4d, 0d, 0d, 0d),
                Aspect = Aspect.AspectFit,
                FadeAnimationEnabled = false,
                HeightRequest = 65d,
                LoadingDelay = 0,
                WidthRequest = 65d
            };
            Grid.SetRowSpan(image, 2);
            Grid.SetColumn(image, 0);
            // Hidden whenever the page turns images off, which leaves column 0 to the text views.
            image.SetBinding(VisualElement.IsVisibleProperty, CreateShowItemImagesBinding());
            image.SetBinding(CachedImage.SourceProperty, new Binding("ImageUri"));
            // While HasImage matches "True", the setter's Binding value keeps Source bound to
            // ImageUri.
            image.Triggers.Add(CreateDataTrigger(typeof(CachedImage), new Binding("HasImage"), "True",
                new Setter { Property = CachedImage.SourceProperty, Value = new Binding("ImageUri") }));
            // When HasImage is "False", the placeholder file replaces the bound URI. It is
            // converted from a string by FFImageLoading's converter.
            image.Triggers.Add(CreateDataTrigger(typeof(CachedImage), new Binding("HasImage"), "False",
                new Setter { Property = CachedImage.SourceProperty, Value = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("noImage.png") }));
            layout.Children.Add(image);

            var nameLabel = new Label
            {
                Margin = new Thickness(3d, 3d, 0d, 0d),
                HeightRequest = 40d,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2
            };
            // These positions are defaults; the ShowItemImages triggers below set the final cell.
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            // The name's text color follows HasSpecialOffer: one color for offers, the default
            // text color resource otherwise.
            nameLabel.Triggers.Add(CreateDataTrigger(typeof(Label), new Binding("HasSpecialOffer"), "True",
                new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#EC7D45") }));
            nameLabel.Triggers.Add(CreateDataTrigger(typeof(Label), new Binding("HasSpecialOffer"), "False",
                new Setter { Property = Label.TextColorProperty, Value = GetStaticResource("UWP_DefaultTextColor") }));
            nameLabel.Triggers.Add(CreateDataTrigger(typeof(Label), CreateShowItemImagesBinding(), "True",
                new Setter { Property = Grid.ColumnProperty, Value = 1 },
                new Setter { Property = Grid.RowProperty, Value = 0 }));
            // Text-only mode moves the name to column 0 with a column span of 2.
            nameLabel.Triggers.Add(CreateDataTrigger(typeof(Label), CreateShowItemImagesBinding(), "False",
                new Setter { Property = Grid.ColumnProperty, Value = 0 },
                new Setter { Property = Grid.ColumnSpanProperty, Value = 2 },
                new Setter { Property = Grid.RowProperty, Value = 0 },
                new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand }));
            layout.Children.Add(nameLabel);

            // Star column for the code and Auto column for the price, so the price gets the width
            // it needs and the code truncates.
            var details = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetRow(details, 1);
            Grid.SetColumn(details, 1);
            // Mirrors the name label's triggers so the details row shares the name's column
            // arrangement.
            details.Triggers.Add(CreateDataTrigger(typeof(Grid), CreateShowItemImagesBinding(), "True",
                new Setter { Property = Grid.ColumnProperty, Value = 1 },
                new Setter { Property = Grid.RowProperty, Value = 1 }));
            details.Triggers.Add(CreateDataTrigger(typeof(Grid), CreateShowItemImagesBinding(), "False",
                new Setter { Property = Grid.ColumnProperty, Value = 0 },
                new Setter { Property = Grid.RowProperty, Value = 1 },
                new Setter { Property = Grid.ColumnSpanProperty, Value = 2 }));

            var codeLabel = new Label
            {
                Padding = new Thickness(3d, 2d, 0d, 0d),
                FontSize = 10d,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = (Color)GetStaticResource("LightTextColor"),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(codeLabel, 0);
            Grid.SetColumn(codeLabel, 0);
            // The page's ShowItemCode controls visibility. The opacity triggers below hide the
            // label per item but, unlike IsVisible, keep its space in the row.
            codeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.ShowItemCode", source: this));
            codeLabel.SetBinding(Label.TextProperty, new Binding("Code", stringFormat: "Šifra: {0}"));
            // The converter's result on Code is compared with "True"/"False" to pick opacity 1 or
            // 0.
            codeLabel.Triggers.Add(CreateDataTrigger(typeof(Label), new Binding("Code", converter: (IValueConverter)GetStaticResource("HasValueConverter")), "True",
                new Setter { Property = VisualElement.OpacityProperty, Value = 1d }));
            codeLabel.Triggers.Add(CreateDataTrigger(typeof(Label), new Binding("Code", converter: (IValueConverter)GetStaticResource("HasValueConverter")), "False",
                new Setter { Property = VisualElement.OpacityProperty, Value = 0d }));
            details.Children.Add(codeLabel);

            var priceLabel = new Label
            {
                Padding = new Thickness(0d, 0d, 5d, 5d),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = (Color)GetStaticResource("LightTextColor"),
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(priceLabel, 0);
            Grid.SetColumn(priceLabel, 1);
            // "{0:C}" formats DiscountedPrice as currency in the current culture.
            priceLabel.SetBinding(Label.TextProperty, new Binding("DiscountedPrice", stringFormat: "{0:C}"));
            details.Children.Add(priceLabel);

            layout.Children.Add(details);
            frame.Content = layout;
            shadows.Content = frame;
            return shadows;
        }

        /// <summary>
        /// FindAncestor walks up the visual tree to the enclosing TerminalPage, so the value
        /// resolves only once the cell is attached under that page. It then reads the page's
        /// BindingContext.ShowItemImages.
        /// </summary>
        private static Binding CreateShowItemImagesBinding()
        {
            return new Binding("BindingContext.ShowItemImages",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(TerminalPage)));
        }

        /// <summary>
        /// The params setters are added in order; passing none gives a trigger that changes
        /// nothing.
        /// </summary>
        private static DataTrigger CreateDataTrigger(Type targetType, BindingBase binding, object value, params Setter[] setters)
        {
            var trigger = new DataTrigger(targetType) { Binding = binding, Value = value };
            foreach (var setter in setters)
                trigger.Setters.Add(setter);
            return trigger;
        }

        /// <summary>
        /// Page resources take precedence over application resources. Null is returned when neither
        /// holds the key or Application.Current is null, so callers casting to Color need the key
        /// to exist.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
