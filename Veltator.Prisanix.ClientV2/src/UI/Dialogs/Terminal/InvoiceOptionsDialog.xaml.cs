/*
 * Builds in code the suggestion template for the rcbTags control. Each suggestion is a borderless
 * RadBorder around a RadHighlightLabel that shows the item's Name and highlights the control's
 * current SearchText. The nested template keeps the dialog in parentValues. It uses the dialog to
 * look up colors, first in the dialog's resources and then in the application's, and to find
 * rcbTags by name. InitializeComponent must run before the template is created so that rcbTags
 * exists.
 */
using System.Collections.Generic;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public partial class InvoiceOptionsDialog : AbsoluteLayout
    {
        public InvoiceOptionsDialog()
        {
            InitializeComponent();
            // The template holds this dialog, and LoadDataTemplate runs each time a suggestion
            // view is built.
            rcbTags.SuggestionItemTemplate = new DataTemplate(new TagItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
        }

        private sealed partial class TagItemTemplate
        {
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var border = new RadBorder();

                // Both colors are looked up on every platform, so a missing key throws even on a
                // platform that never uses that color.
                var uwpBackground = (Color)FindResource("UWP_AccentBackgroundColor");
                var androidBackground = (Color)FindResource("Droid_AccentTextColor");
                Color background;
                if (Device.RuntimePlatform == Device.UWP)
                    background = uwpBackground;
                else if (Device.RuntimePlatform == Device.Android)
                    background = androidBackground;
                else
                    background = Color.Default;

                border.BackgroundColor = background;
                border.BorderColor = Color.Transparent;
                border.BorderThickness = new Thickness(0d);

                var label = new RadHighlightLabel();
                label.Padding = new Thickness(10d, 6d, 0d, 6d);

                // Returns null when no element in parentValues can resolve the name.
                var tagsSource = FindByName("rcbTags");
                label.SetBinding(RadHighlightLabel.HighlightTextProperty, new Binding("SearchText", BindingMode.OneWay, source: tagsSource));
                label.HighlightTextColor = Color.FromRgb(67, 180, 219);
                label.MinimumHeightRequest = 32d;
                label.TextColor = (Color)FindResource("UWP_DefaultBackgroundColor");
                // This binding has no source, so Name is read from the suggestion item set as the
                // view's binding context.
                label.SetBinding(RadHighlightLabel.UnformattedTextProperty, new Binding("Name"));
                label.VerticalTextAlignment = TextAlignment.Center;

                border.Content = label;
                return border;
            }

            /// <summary>
            /// Checks each VisualElement in parentValues in order, then
            /// Application.Current.Resources, and returns the first match.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var value in parentValues)
                    {
                        if (value is VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out var resource))
                            return resource;
                    }
                }

                if (Application.Current != null
                    && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource;

                // Throwing here means the Color casts in LoadDataTemplate never receive null.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            /// <summary>
            /// Asks each Element in parentValues to resolve the name and returns the first match
            /// that is not null.
            /// </summary>
            private object FindByName(string name)
            {
                if (parentValues == null)
                    return null;

                foreach (var value in parentValues)
                {
                    if (value is Element element)
                    {
                        var found = element.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }

                return null;
            }
        }
    }
}
