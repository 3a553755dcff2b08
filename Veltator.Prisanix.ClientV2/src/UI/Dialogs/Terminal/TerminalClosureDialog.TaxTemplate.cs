/*
 * Builds the row template for a tax list, rendering each bound item as a one-row, four-column grid
 * of bold labels bound to TaxType, TaxPercent, TaxBase and Total. Each label's style comes from a
 * platform-specific resource lookup that searches the dialog's ancestors first and then the
 * application.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public partial class TerminalClosureDialog : AbsoluteLayout
    {
        private DataTemplate CreateTaxRowTemplate()
        {
            // The factory runs once per displayed item, so each row gets new controls and repeats
            // the style lookup for each label.
            return new DataTemplate(() =>
            {
                // The star widths 2:2:3:3 split the width into tenths, so on a 500-unit width the
                // columns are 100, 100, 150 and 150.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = 30 }
                    },
                    RowSpacing = 30
                };

                var taxTypeLabel = CreateTaxLabel(0, "TaxType", null);
                taxTypeLabel.HorizontalOptions = LayoutOptions.Start;
                grid.Children.Add(taxTypeLabel);

                // With the n0 format, a TaxPercent of 21.4 shows as "21%".
                var taxPercentLabel = CreateTaxLabel(1, "TaxPercent", "{0:n0}%");
                grid.Children.Add(taxPercentLabel);

                var taxBaseLabel = CreateTaxLabel(2, "TaxBase", "{0:C2}");
                taxBaseLabel.HorizontalOptions = LayoutOptions.End;
                grid.Children.Add(taxBaseLabel);

                var totalLabel = CreateTaxLabel(3, "Total", "{0:C2}");
                totalLabel.HorizontalOptions = LayoutOptions.End;
                grid.Children.Add(totalLabel);

                return grid;
            });
        }

        private Label CreateTaxLabel(int column, string path, string stringFormat)
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                Style = GetTaxLabelStyle()
            };
            Grid.SetColumn(label, column);
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            return label;
        }

        private Style GetTaxLabelStyle()
        {
            string key;
            if (Device.RuntimePlatform == Device.Android)
                key = "InfoLabel";
            else if (Device.RuntimePlatform == Device.UWP)
                key = "GenericLabel";
            else
                return null;

            // The search starts at the dialog rather than the label, because a label inside the
            // template has no parent yet. The first ancestor holding the key wins.
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                    return (Style)value;
            }

            // Any value stored under the key must be a Style, or the cast throws.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return (Style)appValue;

            // On Android and UWP, a missing key is an error rather than an unstyled label.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
