/*
 * Supplies the bindings and the list header layout for the company settings admin page. Four
 * static factories bind to view model properties by nameof, while the title binding uses a literal
 * nested path. Each binding resolves against the target's BindingContext when applied. The header
 * template builds a new grid each time it is used, and its labels are styled through FindStyle.
 */
namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    using Veltator.Prisanix.ClientV2.Models;
    using Telerik.XamarinForms.DataControls.ListView;
    using Xamarin.CommunityToolkit.Extensions;
    using Xamarin.Forms;

    public partial class AdminCompanySettingsPage : ContentPage
    {
        private const string HeaderLabelStyleKey = "ReportHeaderLabel";

        private static Binding CreateTitleBinding()
        {
            // This literal path is not checked at compile time, so renaming Parameter or
            // DisplayName breaks the title without a build error.
            return new Binding("Parameter.DisplayName");
        }

        private static Binding CreateNoItemsOrLoadingErrorBinding()
        {
            return new Binding(nameof(AdminCompanySettingsPageViewModel.NoItemsOrLoadingError));
        }

        private static Binding CreateEmptyListMessageBinding()
        {
            return new Binding(nameof(AdminCompanySettingsPageViewModel.EmptyListMessage));
        }

        private static Binding CreateHasItemsBinding()
        {
            return new Binding(nameof(AdminCompanySettingsPageViewModel.HasItems));
        }

        private static Binding CreateAdminItemsBinding()
        {
            return new Binding(nameof(AdminCompanySettingsPageViewModel.AdminItems));
        }

        private DataTemplate CreateHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                // Row 0 holds the labels in a flexible column and a fixed 40-unit column, and row
                // 1 is a 2-unit strip for the separator.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 40 }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = 38 },
                        new RowDefinition { Height = 2 }
                    }
                };

                var settingLabel = new Label
                {
                    Margin = new Thickness(15, 0, 0, 0),
                    Padding = new Thickness(0),
                    Style = FindStyle(HeaderLabelStyleKey),
                    Text = "Postavka"
                };
                Grid.SetColumn(settingLabel, 0);
                grid.Children.Add(settingLabel);

                var valueLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    Style = FindStyle(HeaderLabelStyleKey),
                    Text = ""
                };
                Grid.SetColumn(valueLabel, 1);
                grid.Children.Add(valueLabel);

                var separator = new BoxView
                {
                    BackgroundColor = Color.LightGray,
                    HeightRequest = 2
                };
                Grid.SetRow(separator, 1);
                // Spanning both columns makes the line run the full width of the header.
                Grid.SetColumnSpan(separator, 2);
                grid.Children.Add(separator);

                return grid;
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources win over application resources with the same key. A page value under
            // the key that is not a Style gives null through the as cast and does not fall through
            // to the application lookup.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            // A null Style leaves the header labels with default styling.
            return null;
        }
    }
}
