using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    /// <summary>
    /// Column titles over the rows of InventoryReportPage.LoadDataTemplate, with the same columns:
    /// code, name and price on phones; code, type, name, both taxes and price elsewhere.
    /// </summary>
    public class InventoryReportHeader : Grid
    {
        public InventoryReportHeader()
        {
            bool isPhone = Device.Idiom == TargetIdiom.Phone;
            ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter()
                .ConvertFromInvariantString(isPhone ? "120,*,120" : "140,140,*,120,120,120");
            RowSpacing = 0;

            string[] titles = isPhone
                ? new[] { "Šifra", "Naziv", "Cijena" }
                : new[] { "Šifra", "Vrsta", "Naziv", "Porez 1", "Porez 2", "Cijena" };
            for (int column = 0; column < titles.Length; column++)
            {
                var label = new Label
                {
                    Style = (Style)Application.Current.Resources["ReportHeaderLabel"],
                    Text = titles[column]
                };
                // The price column is right-aligned in the rows too.
                if (column == titles.Length - 1)
                    label.HorizontalTextAlignment = TextAlignment.End;
                Children.Add(label, column, 0);
            }
        }
    }
}
