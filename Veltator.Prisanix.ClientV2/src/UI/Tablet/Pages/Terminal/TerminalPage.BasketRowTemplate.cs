/*
 * Builds, in code, the views for one basket row: a rounded frame holding a two-row grid. The grid
 * shows the item name on top and the amount with the currency symbol below. A quantity button
 * spans both rows. Text and colors come from bindings and data triggers on the row's item. Tapping
 * the row or the button runs commands found on the enclosing page's binding context, passing the
 * item itself. Styles, colors and a converter are looked up by key through GetTemplateResource,
 * which searches the page first and the application second.
 */
using System.Globalization;
using Telerik.XamarinForms.Input;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Tablet.Pages.Terminal
{
    public partial class TerminalPage : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Each call creates a new, unshared set of views and returns the outer frame, so every row
        /// gets its own controls. All item bindings resolve against whatever binding context that
        /// frame receives.
        /// </summary>
        private object LoadTerminalItemTemplate()
        {
            var itemFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(15),
                CornerRadius = 5f,
                HasShadow = false
            };

            var itemGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = (Color)GetTemplateResource("UWP_DefaultBackgroundColor"),
                ColumnSpacing = 0,
                RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("35,20"),
                RowSpacing = 0
            };

            var itemTap = new TapGestureRecognizer();
            // The row's binding context is the item, not the page. The command is therefore
            // reached by walking up to the nearest ContentPage and binding through its
            // BindingContext.
            itemTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.OpenTerminalItemDialogCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))));
            // The "." path hands the row's own item to the command as its parameter.
            itemTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            itemGrid.GestureRecognizers.Add(itemTap);

            // All children share one column and the quantity button aligns to the end. The 40-unit
            // right margin keeps the name from running under that button, and long names stop at
            // two lines with a trailing ellipsis.
            var nameLabel = new Label
            {
                Margin = new Thickness(0, 0, 40, 0),
                Padding = new Thickness(0),
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation,
                LineHeight = 1,
                MaxLines = 2,
                Style = (Style)GetTemplateResource("LabelTablet"),
                TextColor = (Color)GetTemplateResource("Droid_AccentTextColor")
            };
            Grid.SetRow(nameLabel, 0);
            // Each flag gets a trigger for true and one for false, so a setter applies in either
            // state. If the flag is null, neither trigger matches and the label keeps its base
            // color.
            nameLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("HasSpecialOffer"),
                Value = true,
                Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#EC7D45") } }
            });
            nameLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("HasSpecialOffer"),
                Value = false,
                Setters = { new Setter { Property = Label.TextColorProperty, Value = GetTemplateResource("Droid_AccentTextColor") } }
            });
            // The name label has no direct Text binding, so its text comes only from these two
            // triggers. For example, Name "Tea" with IsNameChanged true shows "* Tea", and with
            // false shows "Tea". Because the binding is OneTime, later changes to Name are not
            // shown.
            nameLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsNameChanged"),
                Value = true,
                Setters = { new Setter { Property = Label.TextProperty, Value = new Binding("Name", BindingMode.OneTime, stringFormat: "* {0}") } }
            });
            nameLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsNameChanged"),
                Value = false,
                Setters = { new Setter { Property = Label.TextProperty, Value = new Binding("Name", BindingMode.OneTime, stringFormat: "{0}") } }
            });
            itemGrid.Children.Add(nameLabel);

            var amountLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(amountLayout, 1);

            var amountLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                Style = (Style)GetTemplateResource("LabelTablet"),
                TextColor = (Color)GetTemplateResource("LightTextColor")
            };
            // HasDiscount switches the amount text to a fixed green or back to the resource's
            // light color.
            amountLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("HasDiscount"),
                Value = true,
                Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#1DAC05") } }
            });
            amountLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("HasDiscount"),
                Value = false,
                Setters = { new Setter { Property = Label.TextColorProperty, Value = GetTemplateResource("LightTextColor") } }
            });
            // Unlike the name, these bindings keep following Amount. F2 fixes two decimals, so 3.5
            // with IsPriceChanged true shows "* 3.50".
            amountLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsPriceChanged"),
                Value = true,
                Setters = { new Setter { Property = Label.TextProperty, Value = new Binding("Amount", stringFormat: "* {0:F2}") } }
            });
            amountLabel.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsPriceChanged"),
                Value = false,
                Setters = { new Setter { Property = Label.TextProperty, Value = new Binding("Amount", stringFormat: "{0:F2}") } }
            });
            amountLayout.Children.Add(amountLabel);

            var currencyLabel = new Label
            {
                Margin = new Thickness(0, -2, 0, 0),
                FontSize = 10,
                TextColor = (Color)GetTemplateResource("LightTextColor"),
                VerticalTextAlignment = TextAlignment.Center
            };
            // The source here is the current culture's NumberFormatInfo, not the item. The symbol
            // therefore depends on the culture active when the row is built.
            currencyLabel.SetBinding(Label.TextProperty, new Binding("CurrencySymbol", source: NumberFormatInfo.CurrentInfo));
            amountLayout.Children.Add(currencyLabel);

            itemGrid.Children.Add(amountLayout);

            var quantityLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center
            };
            // Spanning both rows while the layout centers vertically keeps the button centered
            // across the whole 55-unit row height.
            Grid.SetRowSpan(quantityLayout, 2);

            var quantityButton = new RadButton
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#E7F1FD"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.End,
                Style = (Style)GetTemplateResource("RadButtonTablet"),
                TextColor = (Color)GetTemplateResource("Droid_AccentTextColor"),
                VerticalOptions = LayoutOptions.Start
            };
            // A press animates linearly over 50 ms to 0.9 opacity and 0.9 scale.
            TouchEffect.SetAnimationDuration(quantityButton, 50);
            TouchEffect.SetAnimationEasing(quantityButton, Easing.Linear);
            TouchEffect.SetPressedOpacity(quantityButton, 0.9);
            TouchEffect.SetPressedScale(quantityButton, 0.9);
            quantityButton.SetBinding(Button.CommandProperty,
                new Binding("BindingContext.OpenQuantityDialogCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))));
            quantityButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            // Quantity drives the font size through the converter resource, and also the button
            // text below.
            quantityButton.SetBinding(Button.FontSizeProperty,
                new Binding("Quantity", converter: (IValueConverter)GetTemplateResource("QuantityFontSizeConverter")));
            quantityButton.SetBinding(Button.TextProperty, new Binding("Quantity", BindingMode.OneWay));
            // A FadeAnimation with zero duration runs whenever the button raises
            // MeasureInvalidated.
            quantityButton.Behaviors.Add(new AnimationBehavior
            {
                EventName = "MeasureInvalidated",
                AnimationType = new FadeAnimation
                {
                    Easing = Easing.Linear,
                    Duration = 0u
                }
            });
            quantityLayout.Children.Add(quantityButton);

            itemGrid.Children.Add(quantityLayout);

            // Padding of 15 on the frame surrounds the grid, which carries the background color
            // and the tap recognizer.
            itemFrame.Content = itemGrid;
            return itemFrame;
        }

        /// <summary>
        /// Page resources win over application resources for the same key. If neither has the key,
        /// the method returns null. A null result makes the (Color) unboxing casts in
        /// LoadTerminalItemTemplate throw, while the Style casts simply receive null.
        /// </summary>
        private object GetTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
