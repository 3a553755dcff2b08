using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Telerik.XamarinForms.Primitives;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Phone.Pages.Terminal
{
    /// <summary>
    /// The x:Name fields and the side-menu template loaders that the code-built
    /// InitializeComponent uses.
    /// </summary>
    public partial class TerminalPage : ContentPage
    {
        private TerminalPage page;
        private RadSideDrawer drawer;
        private StackLayout searchTitleBar;
        private CustomEntry sbSearch;
        private ImageButton clearSearchButton;
        private TabView tabViewWithCategories;
        private TabView tabViewBasic;

        /// <summary>
        /// Template of the upper side-menu list: the icon with its red notification badge, and
        /// the text.
        /// </summary>
        private class QuickMenuTemplateLoader
        {
            internal object[] parentValues;
            internal TerminalPage root;

            internal object LoadDataTemplate()
            {
                var image = new Image { HeightRequest = 30, WidthRequest = 30, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
                image.SetBinding(Image.SourceProperty, nameof(QuickMenuItem.ImageSource));

                var countLabel = new Label { FontAttributes = FontAttributes.Bold, FontSize = 11, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
                countLabel.SetBinding(Label.TextProperty, nameof(QuickMenuItem.NotificationCount));
                // The badge shares column 0 with the icon and is added after it, so it is drawn
                // over the icon's upper-right corner.
                var badge = new Frame { Padding = 0, CornerRadius = 8f, HasShadow = false, BackgroundColor = Color.Red, HeightRequest = 14, WidthRequest = 15, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Content = countLabel };
                badge.SetBinding(VisualElement.IsVisibleProperty, nameof(QuickMenuItem.ShowNotificationCircle));

                var textLabel = new Label { VerticalOptions = LayoutOptions.Center, TextColor = (Color)root.GetStaticResource("Droid_DefaultTextColor") };
                textLabel.SetBinding(Label.TextProperty, nameof(QuickMenuItem.Text));

                var grid = new Grid { Padding = new Thickness(7, 5), ColumnDefinitions = { new ColumnDefinition { Width = 50 }, new ColumnDefinition { Width = GridLength.Star } } };
                grid.Children.Add(image, 0, 0);
                grid.Children.Add(badge, 0, 0);
                grid.Children.Add(textLabel, 1, 0);
                return new ViewCell { View = grid };
            }
        }

        /// <summary>
        /// Template of the lower side-menu list, whose rows look like the upper ones.
        /// </summary>
        private sealed class QuickMenuBottomTemplateLoader : QuickMenuTemplateLoader
        {
        }
    }
}
