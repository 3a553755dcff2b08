/*
 * Builds a list row cell in code instead of XAML. Its layout depends on the device: a two-column
 * grid on phones and a five-column grid elsewhere. The row holds the location name, the invoice
 * header and footer texts, and an edit button. Tapping the row or pressing the button runs the
 * page's EditItemCommand with the row's item. FindByName and FindResource search parentValues in
 * order to find the page element and shared styles, and FindResource falls back to application
 * resources.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    public partial class LocationsPage : ContentPage
    {
        private sealed partial class ItemTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                // The phone layout puts the header and footer below the name. Other idioms put all
                // texts on one row.
                bool isPhone = Device.Idiom == TargetIdiom.Phone;
                // Returns the named element, or null when no scope in parentValues has one.
                object page = FindByName("page");

                ListViewTemplateCell listViewTemplateCell = new ListViewTemplateCell();
                // Gives each cell its own empty name scope.
                NameScope.SetNameScope(listViewTemplateCell, new NameScope());

                Grid grid = new Grid();
                // Example: on a phone the grid has two equal star columns. Elsewhere it has three
                // equal star columns plus two fixed 40-unit columns. Column 3 stays empty and the
                // button sits in column 4.
                grid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString(isPhone ? "1*,1*" : "1*,1*,1*,40,40");
                grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Auto } };
                grid.RowSpacing = 0;

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                // The command comes from the page's BindingContext, and the parameter "." is the
                // row's own item. Tapping anywhere on the row therefore passes that item to
                // EditItemCommand.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditItemCommand", source: page));
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tapGestureRecognizer);

                Label nameLabel = new Label();
                Grid.SetColumn(nameLabel, 0);
                // On a phone the name spans both columns of the first row.
                Grid.SetColumnSpan(nameLabel, isPhone ? 2 : 1);
                nameLabel.Margin = new Thickness(15, 0, 0, 0);
                nameLabel.Padding = new Thickness(0);
                nameLabel.Style = FindResource("ReportLabel") as Style;
                nameLabel.SetBinding(Label.TextProperty, new Binding("Location.CodePlusName"));
                nameLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                nameLabel.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add(nameLabel);

                Label headerLabel = new Label();
                // On a phone the header and footer sit side by side in a second row, in columns 0
                // and 1.
                Grid.SetRow(headerLabel, isPhone ? 1 : 0);
                Grid.SetColumn(headerLabel, isPhone ? 0 : 1);
                headerLabel.Margin = isPhone ? new Thickness(15, 0, 0, 15) : new Thickness(10);
                headerLabel.Padding = new Thickness(0);
                headerLabel.FontSize = 11;
                headerLabel.LineBreakMode = LineBreakMode.WordWrap;
                headerLabel.Style = FindResource("ReportLabel") as Style;
                headerLabel.SetBinding(Label.TextProperty, new Binding("InvoiceHeaderGridText"));
                headerLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(headerLabel);

                Label footerLabel = new Label();
                Grid.SetRow(footerLabel, isPhone ? 1 : 0);
                Grid.SetColumn(footerLabel, isPhone ? 1 : 2);
                footerLabel.Margin = isPhone ? new Thickness(15, 0, 15, 15) : new Thickness(10);
                footerLabel.Padding = new Thickness(0);
                footerLabel.FontSize = 11;
                footerLabel.LineBreakMode = LineBreakMode.WordWrap;
                footerLabel.Style = FindResource("ReportLabel") as Style;
                footerLabel.SetBinding(Label.TextProperty, new Binding("InvoiceFooterGridText"));
                footerLabel.VerticalOptions = LayoutOptions.Start;
                grid.Children.Add(footerLabel);

                ImageButton imageButton = new ImageButton();
                Grid.SetRow(imageButton, 0);
                // On a phone the button shares column 1 with the spanning name. EndAndExpand
                // pushes it to the right edge.
                Grid.SetColumn(imageButton, isPhone ? 1 : 4);
                imageButton.Padding = new Thickness(10);
                // Sets the touch animation to 50 ms, with opacity 0.7 and scale 0.9 while pressed.
                imageButton.SetValue(TouchEffect.AnimationDurationProperty, 50);
                imageButton.SetValue(TouchEffect.AnimationEasingProperty, Easing.CubicInOut);
                imageButton.SetValue(TouchEffect.PressedOpacityProperty, 0.7);
                imageButton.SetValue(TouchEffect.PressedScaleProperty, 0.9);
                imageButton.BackgroundColor = Color.Transparent;
                imageButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.EditItemCommand", source: page));
                imageButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                imageButton.HorizontalOptions = LayoutOptions.EndAndExpand;
                // Only Android and UWP get an icon file.
                string icon = Device.RuntimePlatform == Device.Android
                    ? "editPhone.xml"
                    : Device.RuntimePlatform == Device.UWP ? "Assets/edit_gray.png" : null;
                // On any other platform the source is null, so the button shows no image.
                imageButton.Source = icon == null ? null : ImageSource.FromFile(icon);
                grid.Children.Add(imageButton);

                listViewTemplateCell.View = grid;
                return listViewTemplateCell;
            }

            private object FindByName(string name)
            {
                // Returns the first non-null match in parentValues order. Entries that are not
                // bindable, or that have no name scope, are skipped.
                foreach (object parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        INameScope scope = NameScope.GetNameScope(bindable);
                        object found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }

            private object FindResource(string key)
            {
                // The first parent whose own Resources contain the key wins, ahead of later
                // parents and the application.
                foreach (object parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        return value;
                }
                // Application-level resources are the fallback when no parent defines the key.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;
                // With no match, callers' "as Style" casts leave the label without a style.
                return null;
            }
        }
    }
}
