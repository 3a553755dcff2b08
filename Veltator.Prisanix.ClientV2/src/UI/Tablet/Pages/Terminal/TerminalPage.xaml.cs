/*
 * Builds the terminal page and, for its quick-menu list, a cell template made in code. Each cell
 * is a two-column grid holding an icon, a small red count badge over the icon, and a text label,
 * all bound to a QuickMenuItem's properties. Colors and the text style are looked up by key, first
 * in the resources of the elements in parentValues, then in the application's resources.
 */
using Veltator.Prisanix.ClientV2.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Tablet.Pages.Terminal;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TerminalPage : ContentPage
{
    #region Constructors

    public TerminalPage()
    {
        InitializeComponent();
        SetListTemplates();
    }

    #endregion

    #region Templates

    private sealed partial class QuickMenuItemTemplate
    {
        internal object LoadDataTemplate()
        {
            // Each call builds a new cell with its own controls, so no controls are shared between
            // cells.
            var cell = new ViewCell();

            var grid = new Grid
            {
                Margin = new Thickness(7, 0, 0, 0),
                Padding = new Thickness(0)
            };
            // Column 0 is fixed at 50 units for the icon and the badge, and column 1 takes the
            // remaining width for the text.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var image = new Image
            {
                Margin = new Thickness(0, 9, 0, 0),
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 30
            };
            Grid.SetColumn(image, 0);
            image.SetBinding(Image.SourceProperty, new Binding(nameof(QuickMenuItem.ImageSource)));
            grid.Children.Add(image);

            // The badge shares column 0 with the icon and sits at its top-right corner; a corner
            // radius of 8 on a 14 by 14 frame rounds it into a circle.
            var notificationFrame = new Frame
            {
                Margin = new Thickness(0, 2, 5, 0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Red,
                CornerRadius = 8f,
                HeightRequest = 14,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 14
            };
            Grid.SetColumn(notificationFrame, 0);
            // Only ShowNotificationCircle controls whether the badge is visible; the count text is
            // bound on its own below.
            notificationFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(QuickMenuItem.ShowNotificationCircle)));

            var notificationLabel = new Label
            {
                Margin = new Thickness(0, -1, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 11,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            notificationLabel.SetBinding(Label.TextProperty, new Binding(nameof(QuickMenuItem.NotificationCount), BindingMode.TwoWay));
            // The cast throws if the value found under this key is not a Color.
            notificationLabel.TextColor = (Color)FindResource("UWP_DefaultBackgroundColor");
            notificationLabel.VerticalOptions = LayoutOptions.Center;
            notificationLabel.VerticalTextAlignment = TextAlignment.Center;
            notificationFrame.Content = notificationLabel;
            grid.Children.Add(notificationFrame);

            var textLabel = new Label();
            Grid.SetColumn(textLabel, 1);
            textLabel.Style = (Style)FindResource("LabelTablet");
            textLabel.SetBinding(Label.TextProperty, new Binding(nameof(QuickMenuItem.Text)));
            textLabel.TextColor = (Color)FindResource("Droid_DefaultTextColor");
            textLabel.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(textLabel);

            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// Checks the elements in parentValues in order and returns the first match, so an earlier
        /// entry wins over later entries and over application resources.
        /// </summary>
        private object FindResource(string key)
        {
            if (parentValues != null)
            {
                foreach (object parent in parentValues)
                {
                    // Entries that are not VisualElements, or that have no Resources, are skipped.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                    {
                        return value;
                    }
                }
            }

            // The lookup reaches the application-wide dictionary when parentValues is null or when
            // no element in it has the key.
            return Application.Current.Resources[key];
        }
    }

    #endregion
}
