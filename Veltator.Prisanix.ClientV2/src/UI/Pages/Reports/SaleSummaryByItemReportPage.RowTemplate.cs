/*
 * Builds the row template for the sale summary by item list, where each row is a three-column
 * grid. The columns are a stretching name column and fixed 80- and 120-unit columns for total
 * quantity and total amount. CreateItemTemplate calls CreateReportLabel once per column. That
 * method places, aligns and binds a label styled through GetReportLabelStyle, which looks at page
 * resources before application resources.
 */
using Veltator.Prisanix.ClientV2.Models;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports {
	public partial class SaleSummaryByItemReportPage : ContentPage {
		private DataTemplate CreateItemTemplate() {
			return new DataTemplate(() => {
				var grid = new Grid {
					RowSpacing = 0
				};
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 80 });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 120 });

				// Row height is set only on Android (50) and UWP (40); other platforms keep the
				// grid's default row sizing.
				switch (Device.RuntimePlatform) {
					case Device.Android:
						grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = 50 } };
						break;
					case Device.UWP:
						grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = 40 } };
						break;
				}

				grid.Children.Add(CreateReportLabel(0, nameof(SaleSummaryByItems.Name), null, null));
				// N2 shows two decimals, so 3 becomes 3.00, while C formats the amount as currency
				// for the current culture.
				grid.Children.Add(CreateReportLabel(1, nameof(SaleSummaryByItems.TotalQuantity), "{0:N2}", TextAlignment.End));
				grid.Children.Add(CreateReportLabel(2, nameof(SaleSummaryByItems.TotalAmount), "{0:C}", TextAlignment.End));

				var cell = new ListViewTemplateCell();
				cell.View = grid;
				return cell;
			});
		}

		private Label CreateReportLabel(int column, string path, string stringFormat, TextAlignment? alignment) {
			var label = new Label {
				Style = GetReportLabelStyle()
			};
			Grid.SetColumn(label, column);
			// When no alignment is passed, as for the name column, the style's alignment stays in
			// effect.
			if (alignment.HasValue) {
				label.HorizontalTextAlignment = alignment.Value;
			}
			label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
			return label;
		}

		private Style GetReportLabelStyle() {
			// A page-level "ReportLabel" style takes precedence over the application-wide one.
			if (Resources != null && Resources.TryGetValue("ReportLabel", out var style)) {
				return (Style)style;
			}
			return (Style)Application.Current.Resources["ReportLabel"];
		}
	}
}
