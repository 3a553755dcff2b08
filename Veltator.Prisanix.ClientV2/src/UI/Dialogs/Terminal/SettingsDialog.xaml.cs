/*
 * Builds, in code, the control template for the settings dialog's searchDelay numeric input. The
 * template is a three-column grid: a decrease button, a middle cell holding a hidden entry under a
 * label that shows the value through a converter resource, and an increase button. Each call
 * creates its own button, entry and label styles and stores them in that grid's resources. Style
 * classes on the children pick those styles up. Sizes, colours and converters come from
 * FindResource, and OnPlatformValue picks Android or UWP values, falling back to the property's
 * default on any other platform.
 */
using System.Collections.Generic;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Input.NumericInput;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public partial class SettingsDialog : AbsoluteLayout
    {
        public SettingsDialog()
        {
            // InitializeComponent has to run first, because it assigns the named searchDelay
            // element; before that call the field is still null.
            InitializeComponent();
            // The search delay is held in milliseconds and shown in seconds by this template.
            searchDelay.ControlTemplate = new ControlTemplate(CreateNumericInputTemplateContent);
        }

        #region -- Numeric input template --

        /// <summary>
        /// Passed as the ControlTemplate factory, so every time the template is applied it gets a
        /// new grid with its own styles and children.
        /// </summary>
        private Grid CreateNumericInputTemplateContent()
        {
            // These styles live only in this grid's resources, and the children reach them through
            // the matching StyleClass names.
            var resources = new ResourceDictionary();
            resources.Add(CreateNumericInputButtonStyle());
            resources.Add(CreateNumericInputEntryStyle());
            resources.Add(CreateNumericInputLabelStyle());

            // The double casts need each resource to exist and be a double; FindResource returns
            // null for a missing key, and unboxing null throws.
            var grid = new Grid
            {
                Resources = resources,
                ColumnSpacing = (double)FindResource("Spacing"),
                HeightRequest = (double)FindResource("Height"),
                MinimumHeightRequest = (double)FindResource("MinimumHeight")
            };

            // Side columns take ButtonWidthDroid on Android and ButtonWidthUwp on UWP; a missing
            // resource yields null, which ToGridLength turns into a star column.
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = ToGridLength(OnPlatformValue(ColumnDefinition.WidthProperty, FindResource("ButtonWidthDroid"), FindResource("ButtonWidthUwp")))
            });
            // The middle column stretches on Android but is sized like the buttons on UWP.
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = ToGridLength(OnPlatformValue(ColumnDefinition.WidthProperty, GridLength.Star, FindResource("ButtonWidthUwp")))
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = ToGridLength(OnPlatformValue(ColumnDefinition.WidthProperty, FindResource("ButtonWidthDroid"), FindResource("ButtonWidthUwp")))
            });

            // No column is set, so this button stays in column 0.
            var decreaseButton = new NumericInputButton
            {
                AutomationId = "NumericDecreaseButton",
                StyleClass = new List<string> { "DefaultNumericInputButtonStyle" }
            };
            // TemplateBindings resolve against the numeric input that the template is applied to,
            // so the buttons run its commands and show its button texts.
            decreaseButton.SetBinding(Button.CommandProperty, new TemplateBinding("DecreaseCommand"));
            decreaseButton.SetBinding(Button.TextProperty, new TemplateBinding("DecreaseButtonText"));
            grid.Children.Add(decreaseButton);

            var entry = new NumericInputEntry
            {
                AutomationId = "NumericEntry",
                StyleId = "PART_Entry",
                StyleClass = new List<string> { "DefaultNumericInputEntryStyle" }
            };
            Grid.SetColumn(entry, 1);
            // When the control is read-only, taps pass through the entry instead of editing it.
            entry.SetBinding(VisualElement.InputTransparentProperty, new TemplateBinding("IsReadOnly"));
            entry.SetBinding(RadEntry.TextProperty, new TemplateBinding("Value", BindingMode.TwoWay));
            grid.Children.Add(entry);

            // The label shares column 1 with the entry and is added after it, so it draws on top;
            // it is what the user sees.
            var valueLabel = new Label
            {
                StyleClass = new List<string> { "NumericInputLabelStyle" }
            };
            Grid.SetColumn(valueLabel, 1);
            // If DoubleDiv1000Converter is not found, the cast of null gives null and the label
            // shows the raw value.
            valueLabel.SetBinding(Label.TextProperty, new TemplateBinding("Value", converter: (IValueConverter)FindResource("DoubleDiv1000Converter")));
            grid.Children.Add(valueLabel);

            var increaseButton = new NumericInputButton
            {
                AutomationId = "NumericIncreaseButton",
                StyleClass = new List<string> { "DefaultNumericInputButtonStyle" }
            };
            Grid.SetColumn(increaseButton, 2);
            increaseButton.SetBinding(Button.CommandProperty, new TemplateBinding("IncreaseCommand"));
            increaseButton.SetBinding(Button.TextProperty, new TemplateBinding("IncreaseButtonText"));
            grid.Children.Add(increaseButton);

            // Registering the entry under PART_Entry in a name scope on the grid lets name lookups
            // within this template find it.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(grid, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("PART_Entry", entry);

            return grid;
        }

        private Style CreateNumericInputButtonStyle()
        {
            var style = new Style(typeof(NumericInputButton)) { Class = "DefaultNumericInputButtonStyle" };

            // Example: UWP gives radius 16, iOS or Android gives 10, and any other platform gives
            // 0.
            int borderRadius = Device.RuntimePlatform == Device.UWP
                ? 16
                : (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android ? 10 : 0);

            style.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = borderRadius });
            style.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Color.FromHex("#aaa") });
            style.Setters.Add(new Setter { Property = RadButton.BorderThicknessProperty, Value = new Thickness(1) });
            style.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = OnPlatformValue(Button.TextColorProperty, Color.White, FindResource("UWP_DefaultTextColor"))
            });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = OnPlatformValue(VisualElement.BackgroundColorProperty, FindResource("Droid_AccentTextColor"), Color.Transparent)
            });
            style.Setters.Add(new Setter { Property = RadButton.VerticalContentAlignmentProperty, Value = TextAlignment.Center });
            style.Setters.Add(new Setter { Property = RadButton.HorizontalContentAlignmentProperty, Value = TextAlignment.Center });
            // A negative top padding moves the button text up: by 3 on Android and by 5 on UWP.
            style.Setters.Add(new Setter
            {
                Property = Button.PaddingProperty,
                Value = OnPlatformValue(Button.PaddingProperty, new Thickness(0, -3, 0, 0), new Thickness(0, -5, 0, 0))
            });
            // 30 on Android and 20 on UWP; other platforms keep the default font size.
            style.Setters.Add(new Setter
            {
                Property = Button.FontSizeProperty,
                Value = OnPlatformValue(Button.FontSizeProperty, 30d, 20d)
            });

            return style;
        }

        private Style CreateNumericInputEntryStyle()
        {
            var style = new Style(typeof(NumericInputEntry)) { Class = "DefaultNumericInputEntryStyle" };

            // The entry stays hidden; the value is shown by the label laid over it.
            style.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            style.Setters.Add(new Setter { Property = RadEntry.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            style.Setters.Add(new Setter { Property = RadEntry.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            style.Setters.Add(new Setter { Property = RadEntry.PaddingProperty, Value = new Thickness(0, 0, 0, 0) });
            style.Setters.Add(new Setter { Property = RadEntry.KeyboardProperty, Value = Keyboard.Numeric });

            // Border thickness is 2 on iOS and UWP and 0 on every other platform. The Color cast
            // throws if UWP_AccentBackgroundColor is missing.
            var borderStyle = new BorderStyle
            {
                BorderThickness = Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.UWP
                    ? new Thickness(2)
                    : new Thickness(0),
                BorderColor = (Color)FindResource("UWP_AccentBackgroundColor")
            };
            style.Setters.Add(new Setter { Property = RadEntry.BorderStyleProperty, Value = borderStyle });

            return style;
        }

        private Style CreateNumericInputLabelStyle()
        {
            var style = new Style(typeof(Label)) { Class = "NumericInputLabelStyle" };

            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            style.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = OnPlatformValue(Label.TextColorProperty, FindResource("Droid_DefaultTextColor"), FindResource("UWP_DefaultTextColor"))
            });
            // This background comes from the UWP-named resource on every platform, not only UWP.
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("UWP_DefaultBackgroundColor") });

            return style;
        }

        /// <summary>
        /// Searches the dialog's own resources first and the application's second, so a key defined
        /// in both resolves to the dialog's value; null means neither has it.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            return null;
        }

        /// <summary>
        /// Only Android and UWP get explicit values. Example: on iOS,
        /// OnPlatformValue(Button.FontSizeProperty, 30d, 20d) returns the font size property's
        /// default.
        /// </summary>
        private static object OnPlatformValue(BindableProperty property, object android, object uwp)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.UWP:
                    return uwp;
                default:
                    return property.DefaultValue;
            }
        }

        /// <summary>
        /// A GridLength passes through unchanged, a double becomes an absolute width, and a string
        /// such as "2*" or "Auto" is parsed by GridLengthTypeConverter. Anything else, null
        /// included, falls back to Star.
        /// </summary>
        private static GridLength ToGridLength(object value)
        {
            if (value is GridLength length)
                return length;

            if (value is double size)
                return new GridLength(size);

            if (value is string text)
                return (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString(text);

            return GridLength.Star;
        }

        #endregion
    }
}
