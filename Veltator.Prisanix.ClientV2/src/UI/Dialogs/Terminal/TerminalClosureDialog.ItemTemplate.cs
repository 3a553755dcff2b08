/*
 * Builds the row template for the closure dialog's item list, where each row is a one-row,
 * three-column grid of bold labels bound to an item's name, quantity and total. CreateItemTemplate
 * asks CreateItemLabel for each column's label, and that method places, styles and binds it.
 */
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal 
{

    public partial class TerminalClosureDialog : AbsoluteLayout
    {
        private static DataTemplate CreateItemTemplate() {
            return new DataTemplate(() => {
                // Star widths split the row 5:2:3, so a 300-unit row gives name 150, quantity 60
                // and total 90.
                var grid = new Grid {
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                    },
                    RowDefinitions = {
                        new RowDefinition { Height = new GridLength(30) }
                    },
                    RowSpacing = 30
                };

                var nameLabel = CreateItemLabel(0, LayoutOptions.Start, "ItemName", null);
                // Long names end in an ellipsis rather than wrapping.
                nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                grid.Children.Add(nameLabel);

                // Shows two to six decimals: 2.5 becomes 2.50, and 1.1234567 becomes 1.123457.
                grid.Children.Add(CreateItemLabel(1, LayoutOptions.Center, "Quantity", "{0:0.00####}"));

                grid.Children.Add(CreateItemLabel(2, LayoutOptions.End, "Total", "{0:C2}"));

                return grid;
            });
        }

        private static Label CreateItemLabel(int column, LayoutOptions horizontalOptions, string path, string stringFormat) {
            var label = new Label {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = horizontalOptions
            };
            Grid.SetColumn(label, column);
            ApplyItemLabelStyle(label);
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            return label;
        }

        private static void ApplyItemLabelStyle(Label label) {
            // Platforms other than Android and UWP get no style.
            if (Device.RuntimePlatform == Device.Android)
                label.SetDynamicResource(VisualElement.StyleProperty, "InfoLabel");
            else if (Device.RuntimePlatform == Device.UWP)
                label.SetDynamicResource(VisualElement.StyleProperty, "GenericLabel");
        }
    }
}
