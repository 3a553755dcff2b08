/*
 * Builds the row layout for the inventory report list: a Telerik list view template cell holding a
 * grid of labels bound to an item's code, type name, name, two tax values and retail price.
 * LoadDataTemplate supplies the template, and each label's column comes from GetColumn, which
 * picks one of three index choices by platform and device idiom. Phones get three columns showing
 * code, name and price. Other idioms get six columns and also show the type and tax labels.
 */
using Veltator.Prisanix.ClientV2.Models;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    public partial class InventoryReportPage
    {
        internal DataTemplate LoadDataTemplate()
        {
            // The factory runs for each cell the list creates, so every row gets its own grid and
            // labels, and their bindings resolve against that row's item.
            var dataTemplate = new DataTemplate(() =>
            {
                var mainLayout = new Grid();

                // On a phone the columns are a fixed 120 for code, a star-width name and a fixed
                // 120 for price. Otherwise there are six columns, and the star column at index 2
                // holds the name, so it takes the leftover width.
                mainLayout.ColumnDefinitions = Device.Idiom == TargetIdiom.Phone
                    ? new ColumnDefinitionCollection
                    {
                        new ColumnDefinition {Width = new GridLength(120, GridUnitType.Absolute)},
                        new ColumnDefinition {Width = GridLength.Star},
                        new ColumnDefinition {Width = new GridLength(120, GridUnitType.Absolute)}
                    }
                    : new ColumnDefinitionCollection
                    {
                        new ColumnDefinition {Width = new GridLength(140, GridUnitType.Absolute)},
                        new ColumnDefinition {Width = new GridLength(140, GridUnitType.Absolute)},
                        new ColumnDefinition {Width = GridLength.Star},
                        new ColumnDefinition {Width = new GridLength(120, GridUnitType.Absolute)},
                        new ColumnDefinition {Width = new GridLength(120, GridUnitType.Absolute)},
                        new ColumnDefinition {Width = new GridLength(120, GridUnitType.Absolute)}
                    };

                // Only Android and UWP get a fixed row height, 50 and 40. Other platforms get no
                // row definition, so the grid's default row sizing applies.
                if (Device.RuntimePlatform == Device.Android)
                {
                    mainLayout.RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) }
                    };
                }
                else if (Device.RuntimePlatform == Device.UWP)
                {
                    mainLayout.RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = new GridLength(40, GridUnitType.Absolute) }
                    };
                }

                mainLayout.RowSpacing = 0;

                var codeLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportLabel"]
                };
                codeLabel.SetBinding(Label.TextProperty, nameof(ItemModel.Code));
                // Every argument is 0, so the code label sits in column 0 in every case.
                Grid.SetColumn(codeLabel, GetColumn(0, 0, 0));
                mainLayout.Children.Add(codeLabel);

                // Hidden on phones. Its phone index of 0 places it over the code label, which does
                // not show because the label is invisible.
                var typeLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportLabel"],
                    IsVisible = Device.Idiom != TargetIdiom.Phone
                };
                typeLabel.SetBinding(Label.TextProperty, nameof(ItemModel.ItemTypeName));
                Grid.SetColumn(typeLabel, GetColumn(0, 1, 1));
                mainLayout.Children.Add(typeLabel);

                var nameLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportLabel"]
                };
                nameLabel.SetBinding(Label.TextProperty, nameof(ItemModel.Name));
                // On an Android phone the name goes to column 1, the star column of the
                // three-column layout. On an Android tablet or UWP it goes to column 2, the star
                // column of six.
                Grid.SetColumn(nameLabel, GetColumn(1, 2, 2));
                mainLayout.Children.Add(nameLabel);

                var tax1Label = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportLabel"],
                    IsVisible = Device.Idiom != TargetIdiom.Phone
                };
                tax1Label.SetBinding(Label.TextProperty, nameof(ItemModel.Tax1));
                Grid.SetColumn(tax1Label, GetColumn(0, 3, 3));
                mainLayout.Children.Add(tax1Label);

                var tax2Label = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportLabel"],
                    IsVisible = Device.Idiom != TargetIdiom.Phone
                };
                tax2Label.SetBinding(Label.TextProperty, nameof(ItemModel.Tax2));
                Grid.SetColumn(tax2Label, GetColumn(0, 4, 4));
                mainLayout.Children.Add(tax2Label);

                var priceLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportLabel"],
                    HorizontalTextAlignment = TextAlignment.End
                };
                // The C format uses the current culture, so a price of 12.5 shows as $12.50 under
                // en-US. End alignment keeps the prices lined up on the right.
                priceLabel.SetBinding(Label.TextProperty, new Binding(nameof(ItemModel.RetailPrice), stringFormat: "{0:C}"));
                // Phone index 2 is the last of three columns, and index 5 is the last of six.
                Grid.SetColumn(priceLabel, GetColumn(2, 5, 5));
                mainLayout.Children.Add(priceLabel);

                return new ListViewTemplateCell { View = mainLayout };
            });

            return dataTemplate;
        }

        private static int GetColumn(int androidPhone, int androidTablet, int uwp)
        {
            // Column index comes from platform and idiom together; an Android device that is
            // neither phone nor tablet gets column 0, so every label would stack in the first
            // column. Other platforms pick the phone or non-phone index by idiom.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (Device.Idiom == TargetIdiom.Phone)
                    return androidPhone;
                if (Device.Idiom == TargetIdiom.Tablet)
                    return androidTablet;
                return 0;
            }

            if (Device.RuntimePlatform == Device.UWP)
                return uwp;

            // Any other platform, such as iOS, reuses the Android choices by idiom: a phone takes
            // the first argument and every other idiom takes the second.
            return Device.Idiom == TargetIdiom.Phone ? androidPhone : androidTablet;
        }
    }
}
