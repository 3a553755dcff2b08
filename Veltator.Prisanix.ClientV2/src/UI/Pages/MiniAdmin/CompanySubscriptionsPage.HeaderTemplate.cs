/*
 * Builds the header row for a list of company subscriptions as a Xamarin.Forms grid, with a
 * different layout on phones and on larger screens. LoadHeaderTemplate creates the grid and its
 * labels, hides the detail labels on phones, and places each child with ByPlatform. ByPlatform
 * picks a column index or span from the runtime platform and idiom. Label styles come from
 * GetResourceStyle, which looks in the page's resources first and then in the application's.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    public partial class CompanySubscriptionsPage : ContentPage
    {
        /// <summary>
        /// Returns the grid typed as object. Row 0 holds the header labels and row 1 holds a thin
        /// divider line.
        /// </summary>
        private object LoadHeaderTemplate()
        {
            // Phones get four columns: three equal star columns for Predračun, Period and Status,
            // and a fixed 100-unit column for the file name label. Other idioms get nine columns,
            // where no label is placed in the star column at index 7, so it absorbs the spare
            // width before the last 100-unit column.
            Grid grid = new Grid()
            {
                ColumnDefinitions = Device.Idiom == TargetIdiom.Phone
                    ? new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) }
                    }
                    : new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = new GridLength(120, GridUnitType.Absolute) },     // Predračun
                        new ColumnDefinition { Width = new GridLength(120, GridUnitType.Absolute) },     // Račun
                        new ColumnDefinition { Width = new GridLength(120, GridUnitType.Absolute) },     // Br.terminala
                        new ColumnDefinition { Width = new GridLength(150, GridUnitType.Absolute) },     // Iznos s PDV 
                        new ColumnDefinition { Width = new GridLength(200, GridUnitType.Absolute) },     // Period
                        new ColumnDefinition { Width = new GridLength(150, GridUnitType.Absolute) },     // Status
                        new ColumnDefinition { Width = new GridLength(150, GridUnitType.Absolute) },     // Istječe
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) }
                    },
                RowDefinitions = { new RowDefinition { Height = new GridLength(38, GridUnitType.Absolute) }, new RowDefinition { Height = new GridLength(2, GridUnitType.Absolute) } }
            };

            Label lblPredracun = new Label() { Margin = new Thickness(15,0,0,0), Padding = new Thickness(0), Style = GetResourceStyle("ReportHeaderLabel"), Text = "Predračun" };
            // Labels hidden on phones have no column of their own in the phone layout. On an
            // Android phone, ByPlatform puts them at column 0, where they overlap Predračun but
            // are not shown.
            Label lblRacun = new Label() { Style = GetResourceStyle("ReportHeaderLabel"), Text = "Račun", IsVisible = Device.Idiom != TargetIdiom.Phone };
            Label lblBrTerminala = new Label() { Style = GetResourceStyle("ReportHeaderLabel"), Text = "Br.terminala", HorizontalTextAlignment = TextAlignment.Center, IsVisible = Device.Idiom != TargetIdiom.Phone };
            Label lblIznosSPDV = new Label() { Padding = new Thickness(0,0,40,0), Style = GetResourceStyle("ReportHeaderLabel"), Text = "Iznos s PDV-om", HorizontalTextAlignment = TextAlignment.End, IsVisible = Device.Idiom != TargetIdiom.Phone };
            Label lblPeriod = new Label() { Style = GetResourceStyle("ReportHeaderLabel"), Text = "Period", HorizontalTextAlignment = TextAlignment.Center };
            Label lblStatus = new Label() { Style = GetResourceStyle("ReportHeaderLabel"), Text = "Status", HorizontalTextAlignment = TextAlignment.Center };
            Label lblIstjece = new Label() { Style = GetResourceStyle("ReportHeaderLabel"), Text = "Istječe", HorizontalTextAlignment = TextAlignment.Center, IsVisible = Device.Idiom != TargetIdiom.Phone };
            // Has no text and only occupies the last column, so that column gets the same header
            // style as the others.
            Label lblFileName = new Label() { Style = GetResourceStyle("ReportHeaderLabel"), Text = "" };
            
            // Placed in row 1, whose fixed height of 2 matches this HeightRequest.
            BoxView bwLine = new BoxView() { BackgroundColor=Color.LightGray, HeightRequest=2 };

            Grid.SetColumn(lblPredracun, 0);
            Grid.SetColumn(lblRacun, ByPlatform(0, 1, 1));
            Grid.SetColumn(lblBrTerminala, ByPlatform(0, 2, 2));
            Grid.SetColumn(lblIznosSPDV, ByPlatform(0, 3, 3));
            // Example: on an Android phone Period goes to column 1, and on an Android tablet or
            // UWP it goes to column 4. On any other platform ByPlatform returns its fallback of 0.
            Grid.SetColumn(lblPeriod, ByPlatform(1, 4, 4));
            Grid.SetColumn(lblStatus, ByPlatform(2, 5, 5));
            Grid.SetColumn(lblIstjece, ByPlatform(0, 6, 6));
            Grid.SetColumn(lblFileName, ByPlatform(3, 8, 8));
            Grid.SetRow(bwLine, 1);
            // Spans all columns of the active layout: 4 on an Android phone, 9 on an Android
            // tablet or UWP, and the fallback of 1 elsewhere.
            Grid.SetColumnSpan(bwLine, ByPlatform(4, 9, 9, 1));
            
            // All labels share row 0, so a child added later draws above an earlier one in the
            // same cell.
            grid.Children.Add(lblPredracun);
            grid.Children.Add(lblRacun);
            grid.Children.Add(lblBrTerminala);
            grid.Children.Add(lblIznosSPDV);
            grid.Children.Add(lblPeriod);
            grid.Children.Add(lblStatus);
            grid.Children.Add(lblIstjece);
            grid.Children.Add(lblFileName);
            grid.Children.Add(bwLine);

            return grid;
        }

        /// <summary>
        /// Android phones get androidPhone, Android tablets get androidTablet, and every UWP device
        /// gets uwp. Any other platform, or any other Android idiom, gets fallback, which defaults
        /// to 0.
        /// </summary>
        private static int ByPlatform(int androidPhone, int androidTablet, int uwp, int fallback = 0)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    switch (Device.Idiom)
                    {
                        case TargetIdiom.Phone:
                            return androidPhone;
                        case TargetIdiom.Tablet:
                            return androidTablet;
                        default:
                            return fallback;
                    }
                case Device.UWP:
                    return uwp;
                default:
                    return fallback;
            }
        }

        private Style GetResourceStyle(string key)
        {
            // A page-level style wins over an application style with the same key. If the key is
            // found here but the value is not a Style, the as cast returns null and the
            // application resources are never searched.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value as Style;

            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;

            // When neither dictionary has the key, the label is left with no explicit style.
            return null;
        }
    }
}
