using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Renderers
{
    /// <summary>
    /// The title bar of the mini-admin and report pages, which hide the navigation page's own
    /// bar: a menu button that opens the flyout holding the page, and the page's title.
    /// </summary>
    public class NavigationBar : ContentView
    {
        public NavigationBar()
        {
            var menuButton = new Button { Text = "Izbornik", StyleId = "btnMenu" };
            menuButton.Clicked += (sender, e) =>
            {
                Element element = this;
                while (element != null && !(element is FlyoutPage))
                    element = element.Parent;
                if (element is FlyoutPage flyoutPage)
                    flyoutPage.IsPresented = true;
            };

            var titleLabel = new Label { VerticalOptions = LayoutOptions.Center };
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Page.Title), source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Page))));

            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { menuButton, titleLabel } };
        }
    }
}
