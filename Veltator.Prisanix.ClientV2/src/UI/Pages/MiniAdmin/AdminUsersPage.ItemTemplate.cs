/*
 * Builds in code the list cell for one row of the admin users list. The cell is a two-column grid:
 * the user text and a locations line sit on the left, and an edit button spanning both rows sits
 * on the right. Tapping the row or the button runs the page's EditItemCommand with the row's item
 * as its parameter. Data triggers restyle the labels for inactive or admin users and hide the
 * button when CompanyID is 0. Styles and colors are looked up in application resources through
 * FindResource, which yields null for a missing key.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.CommunityToolkit.Effects;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
	public partial class AdminUsersPage : ContentPage
	{
        private sealed partial class UserItemTemplate
        {
            /// <summary>
            /// Each call builds a new cell with its own grid, labels, triggers and gesture
            /// recognizer, so no view objects are shared between rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ListViewTemplateCell();

                var grid = new Grid();
                // "*,40" gives the text column all remaining width and the button column a fixed
                // 40 units.
                grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,40"));
                // Row heights are set only for Android (35 each) and UWP (25 each); on other
                // platforms the grid keeps its default rows.
                if (Device.RuntimePlatform == Device.Android)
                    grid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("35,35");
                else if (Device.RuntimePlatform == Device.UWP)
                    grid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("25,25");
                grid.RowSpacing = 5;

                var tapGesture = new TapGestureRecognizer();
                // Row taps and the button use the same command binding, so both run the same edit
                // action.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, CreateEditCommandBinding());
                // The "." path passes the whole bound item, not one of its properties, as the
                // command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tapGesture);

                var userLabel = new Label();
                Grid.SetColumn(userLabel, 0);
                userLabel.Margin = new Thickness(15, 0, 0, 0);
                userLabel.Padding = new Thickness(0);
                // The "as" cast leaves Style null instead of throwing when the resource is missing
                // or is not a Style.
                userLabel.Style = FindResource("ReportLabel") as Style;
                userLabel.SetBinding(Label.TextProperty, new Binding("UserText"));
                userLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                userLabel.VerticalTextAlignment = TextAlignment.End;

                // While User.IsActive is false, the user text turns light and italic.
                var inactiveUserTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("User.IsActive"),
                    Value = "False"
                };
                inactiveUserTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("LightTextColor") });
                inactiveUserTrigger.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Italic });
                userLabel.Triggers.Add(inactiveUserTrigger);

                // Admin users are shown in bold.
                var adminUserTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("User.IsAdmin"),
                    Value = "True"
                };
                adminUserTrigger.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
                userLabel.Triggers.Add(adminUserTrigger);

                grid.Children.Add(userLabel);

                var editButton = new ImageButton();
                Grid.SetRowSpan(editButton, 2);
                Grid.SetColumn(editButton, 1);
                editButton.Padding = new Thickness(10);
                // The press animation lasts 50 ms and takes the button to 0.7 opacity and 0.9
                // scale.
                editButton.SetValue(TouchEffect.AnimationDurationProperty, 50);
                editButton.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
                editButton.SetValue(TouchEffect.PressedOpacityProperty, 0.7);
                editButton.SetValue(TouchEffect.PressedScaleProperty, 0.9);
                editButton.BackgroundColor = Color.Transparent;
                editButton.SetBinding(ImageButton.CommandProperty, CreateEditCommandBinding());
                editButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                editButton.HorizontalOptions = LayoutOptions.EndAndExpand;
                // The icon is chosen per platform; other platforms get no image source.
                if (Device.RuntimePlatform == Device.Android)
                    editButton.Source = ImageSource.FromFile("editPhone.xml");
                else if (Device.RuntimePlatform == Device.UWP)
                    editButton.Source = ImageSource.FromFile("Assets/edit_gray.png");

                // The edit button is hidden when the row's CompanyID is 0.
                var noCompanyTrigger = new DataTrigger(typeof(ImageButton))
                {
                    Binding = new Binding("CompanyID"),
                    Value = "0"
                };
                noCompanyTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                editButton.Triggers.Add(noCompanyTrigger);

                grid.Children.Add(editButton);

                var locationsLabel = new Label();
                Grid.SetRow(locationsLabel, 1);
                Grid.SetColumn(locationsLabel, 0);
                locationsLabel.Margin = new Thickness(15, 0, 0, 0);
                locationsLabel.Padding = new Thickness(0);
                // The font size is set locally before the style is applied, and a local value
                // takes precedence over a style setter.
                if (Device.RuntimePlatform == Device.UWP)
                    locationsLabel.FontSize = 11;
                else if (Device.RuntimePlatform == Device.Android)
                    locationsLabel.FontSize = 13;
                locationsLabel.Style = FindResource("ReportLabel") as Style;
                locationsLabel.SetBinding(Label.TextProperty, new Binding("LocationsText"));
                // The pattern match keeps the default color when the resource is missing or is not
                // a Color.
                if (FindResource("LightTextColor") is Color lightTextColor)
                    locationsLabel.TextColor = lightTextColor;
                locationsLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                locationsLabel.VerticalTextAlignment = TextAlignment.Start;

                var inactiveLocationsTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("User.IsActive"),
                    Value = "False"
                };
                // For inactive users the trigger replaces the LightTextColor set above with
                // LighterTextColor for as long as it applies.
                inactiveLocationsTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("LighterTextColor") });
                inactiveLocationsTrigger.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Italic });
                locationsLabel.Triggers.Add(inactiveLocationsTrigger);

                grid.Children.Add(locationsLabel);

                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// The binding reads EditItemCommand from the BindingContext of the nearest
            /// AdminUsersPage ancestor, not from the row item.
            /// </summary>
            private static Binding CreateEditCommandBinding()
            {
                return new Binding("BindingContext.EditItemCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AdminUsersPage)));
            }

            private static object FindResource(string key)
            {
                object value = null;
                // The null-conditional calls leave value null when there is no current application
                // or resource dictionary, and TryGetValue leaves it null when the key is absent.
                Application.Current?.Resources?.TryGetValue(key, out value);
                return value;
            }
        }

	}

}
