/*
 * Builds the data template for category rows on the tablet terminal page: each row is a grid
 * holding a label bound to the item's Name and a thin bottom separator. A Selected/Normal visual
 * state group on the grid swaps the row background and the label's style. Resources come from
 * FindTemplateResource, page first and then application. The lookups run inside the template
 * factory, so they happen each time a row is created rather than once.
 */
using Veltator.Prisanix.ClientV2.Models.Database;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Tablet.Pages.Terminal
{
    public partial class TerminalPage : ContentPage
    {
        private DataTemplate CreateCategoryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // The grid gets its own name scope so each row's setters with TargetName
                // "categoryLabel" resolve to that row's label; without it the targeted setters
                // have no element to find.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);

                var categoryLabel = new Label { StyleId = "categoryLabel" };
                nameScope.RegisterName("categoryLabel", categoryLabel);

                // "Selected" and "Normal" are the state names Xamarin.Forms applies to selectable
                // items, so renaming them stops the background and label style from switching.
                var commonStates = new VisualStateGroup { Name = "CommonStates" };

                var selectedState = new VisualState { Name = "Selected" };
                selectedState.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = FindTemplateResource("SelectedItemBackgroundColor")
                });
                selectedState.Setters.Add(new Setter
                {
                    TargetName = "categoryLabel",
                    Property = VisualElement.StyleProperty,
                    Value = FindTemplateResource("LabelCategoryTabletSelected")
                });
                commonStates.States.Add(selectedState);

                var normalState = new VisualState { Name = "Normal" };
                normalState.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = Color.White
                });
                normalState.Setters.Add(new Setter
                {
                    TargetName = "categoryLabel",
                    Property = VisualElement.StyleProperty,
                    Value = FindTemplateResource("LabelCategoryTablet")
                });
                commonStates.States.Add(normalState);

                VisualStateManager.GetVisualStateGroups(grid).Add(commonStates);

                // Starts with the same style the Normal state sets, so a row looks right before
                // any state is applied; a missing key gives null and the label keeps its default
                // style.
                categoryLabel.Style = FindTemplateResource("LabelCategoryTablet") as Style;
                // Text binds by path to Name on the row's binding context, expected to be an
                // ItemCategory.
                categoryLabel.SetBinding(Label.TextProperty, nameof(ItemCategory.Name));
                grid.Children.Add(categoryLabel);

                // VerticalOptions End pins this 1-unit line to the bottom of the grid's single
                // cell, beneath the label.
                var separator = new BoxView
                {
                    Margin = new Thickness(0),
                    BackgroundColor = Color.FromHex("#DDDDDD"),
                    HeightRequest = 1,
                    Opacity = 0.5,
                    VerticalOptions = LayoutOptions.End
                };
                grid.Children.Add(separator);

                return grid;
            });
        }

        private object FindTemplateResource(string key)
        {
            // Page resources win when both the page and the application define the key; if neither
            // has it, null is returned and the setter or style gets null.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
