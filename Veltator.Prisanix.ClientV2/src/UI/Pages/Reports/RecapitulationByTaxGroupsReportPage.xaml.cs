/*
 * Sets up a report page whose list header is built in code, while the item template comes from a
 * separate factory method. The header is a fixed-layout grid holding three caption labels above a
 * thin separator line. Label styles are looked up by key, first in the page's resources and then
 * in the application's.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports;

[XamlCompilation(XamlCompilationOptions.Compile)]
[DesignTimeVisible(false)]
public partial class RecapitulationByTaxGroupsReportPage : ContentPage
{
	public RecapitulationByTaxGroupsReportPage()
	{
		InitializeComponent();
		// Assigned after InitializeComponent because that call creates the named ReportList
		// element.
		ReportList.HeaderTemplate = CreateReportHeaderTemplate();
		ReportList.ItemTemplate = CreateReportItemTemplate();
	}

	private DataTemplate CreateReportHeaderTemplate()
	{
		return new DataTemplate(() =>
		{
			// The first column takes the remaining width and the other two are 120 units each. Row
			// 0 holds the captions and the 2-unit row 1 holds the separator.
			var headerGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = new GridLength(120) },
					new ColumnDefinition { Width = new GridLength(120) }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(38) },
					new RowDefinition { Height = new GridLength(2) }
				}
			};

			var taxLabel = new Label
			{
				Style = FindStyle("ReportHeaderLabel"),
				Text = "Porez"
			};
			Grid.SetColumn(taxLabel, 0);
			headerGrid.Children.Add(taxLabel);

			var amountLabel = new Label
			{
				HorizontalOptions = LayoutOptions.End,
				Style = FindStyle("ReportHeaderLabel"),
				Text = "Iznos"
			};
			Grid.SetColumn(amountLabel, 1);
			headerGrid.Children.Add(amountLabel);

			var baseLabel = new Label
			{
				HorizontalOptions = LayoutOptions.End,
				Style = FindStyle("ReportHeaderLabel"),
				Text = "Osnovica"
			};
			Grid.SetColumn(baseLabel, 2);
			headerGrid.Children.Add(baseLabel);

			var separator = new BoxView
			{
				BackgroundColor = Color.LightGray,
				HeightRequest = 2d
			};
			Grid.SetRow(separator, 1);
			// Spanning all three columns draws the line under the whole header.
			Grid.SetColumnSpan(separator, 3);
			headerGrid.Children.Add(separator);

			return headerGrid;
		});
	}

	private Style FindStyle(string key)
	{
		// A key defined on the page overrides the application-wide one, and a missing or non-Style
		// value fails at the cast or lookup.
		if (Resources != null && Resources.TryGetValue(key, out var value))
		{
			return (Style)value;
		}
		return (Style)Application.Current.Resources[key];
	}
}
