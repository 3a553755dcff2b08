using Veltator.Prisanix.ClientV2.Models;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    public partial class InventoryReportPage
    {
        internal DataTemplate LoadDataTemplate()
        {
            // The factory runs once per created cell, so each row gets its own grid and labels.
            var dataTemplate = new DataTemplate(() =>
            {
                var mainLayout = new Grid();

                // Phones get three columns (code, name, price) and other idioms six; every
                // GetColumn argument must stay below the count of the layout it targets, e.g.
                // price uses 2 on phones and 5 otherwise.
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

                // Row height is fixed only on Android (50) and UWP (40); elsewhere no row is
                // defined and the row sizes to its content.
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

                // Zero spacing keeps adjacent list rows flush.
                mainLayout.RowSpacing = 0;

                var tv1 = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportLabel"]
                };
                tv1.SetBinding(Label.TextProperty, nameof(ItemModel.Code));
                Grid.SetColumn(tv1, GetColumn(0, 0, 0));
                mainLayout.Children.Add(tv1);

                // Type and both tax labels are hidden on phones, which have no columns for them;
                // they are still created and bound.
                var tv2 = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportLabel"],
                    IsVisible = Device.Idiom != TargetIdiom.Phone
                };
                tv2.SetBinding(Label.TextProperty, nameof(ItemModel.ItemTypeName));
                Grid.SetColumn(tv2, GetColumn(0, 1, 1));
                mainLayout.Children.Add(tv2);

                var tv3 = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportLabel"]
                };
                tv3.SetBinding(Label.TextProperty, nameof(ItemModel.Name));
                Grid.SetColumn(tv3, GetColumn(1, 2, 2));
                mainLayout.Children.Add(tv3);

                var tv4 = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportLabel"],
                    IsVisible = Device.Idiom != TargetIdiom.Phone
                };
                tv4.SetBinding(Label.TextProperty, nameof(ItemModel.Tax1));
                Grid.SetColumn(tv4, GetColumn(0, 3, 3));
                mainLayout.Children.Add(tv4);

                var tv5 = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportLabel"],
                    IsVisible = Device.Idiom != TargetIdiom.Phone
                };
                tv5.SetBinding(Label.TextProperty, nameof(ItemModel.Tax2));
                Grid.SetColumn(tv5, GetColumn(0, 4, 4));
                mainLayout.Children.Add(tv5);

                var tv6 = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportLabel"],
                    HorizontalTextAlignment = TextAlignment.End
                };
                // The "C" format uses the current culture's currency symbol and decimals, so the
                // shown price depends on device locale.
                tv6.SetBinding(Label.TextProperty, new Binding(nameof(ItemModel.RetailPrice), stringFormat: "{0:C}"));
                Grid.SetColumn(tv6, GetColumn(2, 5, 5));
                mainLayout.Children.Add(tv6);

                return new ListViewTemplateCell { View = mainLayout };
            });

            return dataTemplate;
        }

        private static int GetColumn(int androidPhone, int androidTablet, int uwp)
        {
            // Column index comes from platform and idiom together; any other platform, or an
            // Android device that is neither phone nor tablet, gets column 0, so every label would
            // stack in the first column.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (Device.Idiom == TargetIdiom.Phone)
                    return androidPhone;
                if (Device.Idiom == TargetIdiom.Tablet)
                    return androidTablet;
                return 0;
            }

            // UWP takes its column regardless of idiom, so a UWP phone uses the six-column index
            // against the three-column phone grid.
            if (Device.RuntimePlatform == Device.UWP)
                return uwp;

            return 0;
        }
    }
}
