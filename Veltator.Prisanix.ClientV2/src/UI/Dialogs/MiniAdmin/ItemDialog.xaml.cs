/*
 * Builds the row template for the bindable list itemParts in this dialog layout. Each row is a
 * grid showing a part's name, formatted quantity and unit, plus a delete image button. Tapping the
 * row or pressing the button runs a command taken from the dialog's own binding context, and each
 * command gets the row's item. Styles and colours are looked up in the dialog's resources first,
 * then in the application's. InitializeComponent has to run before the template is set, because it
 * creates itemParts.
 */
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    public partial class ItemDialog : AbsoluteLayout
    {
        public ItemDialog()
        {
            InitializeComponent();
            BindableLayout.SetItemTemplate(itemParts, CreateItemPartTemplate());
        }

        private DataTemplate CreateItemPartTemplate()
        {
            return new DataTemplate(() =>
            {
                // The name column gets whatever width is left after the fixed 80 + 80 + 30 = 190
                // units. The single row is 40 units high.
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(80) },
                        new ColumnDefinition { Width = new GridLength(80) },
                        new ColumnDefinition { Width = new GridLength(30) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(40) }
                    }
                };

                var editTap = new TapGestureRecognizer();
                // With the dialog as the binding source, the path resolves against the dialog's
                // BindingContext rather than the row's item.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditItemPartCommand", source: this));
                // The path "." binds the whole row item, so the command receives the part object
                // itself.
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(editTap);

                var nameLabel = new Label
                {
                    Style = (Style)GetStaticResource("DefaultColorLabel"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("PartName"));
                Grid.SetColumn(nameLabel, 0);
                grid.Children.Add(nameLabel);

                var quantityLabel = new Label
                {
                    Style = (Style)GetStaticResource("DefaultColorLabel"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // This format shows at least two and at most five decimals. For example, 1.5 shows
                // as "1.50" and 2.123456 shows as "2.12346".
                quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity", stringFormat: "{0:#####0.00###}"));
                Grid.SetColumn(quantityLabel, 1);
                grid.Children.Add(quantityLabel);

                var unitLabel = new Label
                {
                    Style = (Style)GetStaticResource("DefaultColorLabel"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                unitLabel.SetBinding(Label.TextProperty, new Binding("PartUnitOfMeasureName"));
                Grid.SetColumn(unitLabel, 2);
                grid.Children.Add(unitLabel);

                var deleteButton = new ImageButton
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // Only Android and UWP set an image source, so on other platforms the button has
                // no image.
                if (Device.RuntimePlatform == Device.Android)
                {
                    deleteButton.Margin = new Thickness(0, 0, 2, 0);
                    deleteButton.BackgroundColor = (Color)GetStaticResource("Droid_DefaultBackgroundColor");
                    deleteButton.HeightRequest = 20;
                    deleteButton.Source = "trash.xml";
                }
                else if (Device.RuntimePlatform == Device.UWP)
                {
                    deleteButton.Source = "Assets/trash24_gray.png";
                }
                // The delete button uses the same binding pattern as the row tap, so it receives
                // the same row item.
                deleteButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.DeleteItemPartCommand", source: this));
                deleteButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                Grid.SetColumn(deleteButton, 3);
                grid.Children.Add(deleteButton);

                return grid;
            });
        }

        private object GetStaticResource(string key)
        {
            // Resources may be null when the dialog has no local dictionary. A key defined locally
            // overrides the application-wide one.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
