using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    // What the InitializeComponent in QRPaymentTypeDetailPage.xaml.cs uses and no shipped part
    // declares: the constructor, the page field, the loaders' fields and the list header.
    public partial class LocationsPage : ContentPage
    {
        private LocationsPage page;

        public LocationsPage()
        {
            InitializeComponent();
            // The row template finds the page by its x:Name to bind the edit command.
            NameScope.SetNameScope(this, new NameScope());
            NameScope.GetNameScope(this).RegisterName("page", this);
        }

        private sealed partial class ItemTemplateLoader
        {
            internal object[] parentValues;
            internal LocationsPage root;
        }

        /// <summary>
        /// The list header over the row columns of ItemTemplateLoader: location, invoice header
        /// text and invoice footer text; phones show the location title only.
        /// </summary>
        private sealed class HeaderTemplateLoader
        {
            internal object[] parentValues;
            internal LocationsPage root;

            internal object LoadDataTemplate()
            {
                bool isPhone = Device.Idiom == TargetIdiom.Phone;
                var header = new Grid
                {
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter()
                        .ConvertFromInvariantString(isPhone ? "1*,1*" : "1*,1*,1*,40,40"),
                    RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter()
                        .ConvertFromInvariantString("38,2")
                };
                var style = (Style)Application.Current.Resources["ReportHeaderLabel"];

                var nameLabel = new Label { Margin = new Thickness(15, 0, 0, 0), Style = style, Text = "Lokacija" };
                Grid.SetColumnSpan(nameLabel, isPhone ? 2 : 1);
                header.Children.Add(nameLabel);
                if (!isPhone)
                {
                    header.Children.Add(new Label { Style = style, Text = "Zaglavlje računa" }, 1, 0);
                    header.Children.Add(new Label { Style = style, Text = "Podnožje računa" }, 2, 0);
                }

                var divider = new BoxView { BackgroundColor = Color.LightGray, HeightRequest = 2 };
                Grid.SetRow(divider, 1);
                Grid.SetColumnSpan(divider, isPhone ? 2 : 5);
                header.Children.Add(divider);
                return header;
            }
        }
    }
}
