/*
 * Builds the row cell for the inventory status list: a one-row Grid of four labels bound to
 * ItemCode, ItemName, UnitOfMeasure and ItemsTotal. The column set depends on the device idiom.
 * Each label's column index comes from the local Column helper, so the indices passed to it must
 * match the column sets. The local FindStyle helper resolves the label styles.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
	public partial class InventoryStatusReportPage : ContentPage
	{
		private sealed partial class ItemTemplateLoader
		{
			internal object LoadDataTemplate()
			{
				var isPhone = Device.Idiom == TargetIdiom.Phone;

				var grid = new Grid();
				// Phones get three columns (name, unit, total). Other idioms put a fixed 140-wide
				// code column in front, making four.
				if (isPhone)
				{
					grid.ColumnDefinitions = new ColumnDefinitionCollection
					{
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = new GridLength(100) },
						new ColumnDefinition { Width = new GridLength(100) }
					};
				}
				else
				{
					grid.ColumnDefinitions = new ColumnDefinitionCollection
					{
						new ColumnDefinition { Width = new GridLength(140) },
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = new GridLength(80) },
						new ColumnDefinition { Width = new GridLength(120) }
					};
				}

				// Row height is fixed only on Android (50) and UWP (40). Other platforms get no
				// row definition.
				if (Device.RuntimePlatform == Device.Android)
				{
					grid.RowDefinitions = new RowDefinitionCollection
					{
						new RowDefinition { Height = new GridLength(50) }
					};
				}
				else if (Device.RuntimePlatform == Device.UWP)
				{
					grid.RowDefinitions = new RowDefinitionCollection
					{
						new RowDefinition { Height = new GridLength(40) }
					};
				}
				grid.RowSpacing = 0.0;

				var codeLabel = new Label();
				Grid.SetColumn(codeLabel, Column(0, 0, 0));
				// On an Android phone the code label shares column 0 with the name label, so it
				// has to stay hidden there.
				codeLabel.IsVisible = !isPhone;
				codeLabel.Style = FindStyle("ReportLabel");
				codeLabel.SetBinding(Label.TextProperty, "ItemCode");
				grid.Children.Add(codeLabel);

				var nameLabel = new Label();
				Grid.SetColumn(nameLabel, Column(0, 1, 1));
				nameLabel.Style = FindStyle("ReportLabel");
				nameLabel.SetBinding(Label.TextProperty, "ItemName");
				grid.Children.Add(nameLabel);

				var unitLabel = new Label();
				Grid.SetColumn(unitLabel, Column(1, 2, 2));
				if (Device.RuntimePlatform == Device.UWP)
				{
					unitLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
				}
				else if (Device.RuntimePlatform == Device.Android)
				{
					unitLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
				}
				if (Device.RuntimePlatform == Device.Android)
				{
					unitLabel.HorizontalTextAlignment = TextAlignment.Center;
				}
				unitLabel.Style = FindStyle("ReportLabel");
				unitLabel.SetBinding(Label.TextProperty, "UnitOfMeasure");
				grid.Children.Add(unitLabel);

				var totalLabel = new Label();
				Grid.SetColumn(totalLabel, Column(2, 3, 3));
				totalLabel.HorizontalTextAlignment = TextAlignment.End;
				totalLabel.Style = FindStyle("ReportLabel");
				// N2 gives two decimals with group separators in the current culture, for example
				// 1234.5 as 1,234.50 under en-US.
				totalLabel.SetBinding(Label.TextProperty, new Binding("ItemsTotal", stringFormat: "{0:N2}"));
				grid.Children.Add(totalLabel);

				var cell = new ListViewTemplateCell();
				cell.View = grid;
				return cell;

				// On Android this picks the phone or tablet argument by idiom; on UWP it picks the
				// uwp argument; anything else gets 0. For example, Column(2, 3, 3) gives 2 on an
				// Android phone and 3 on an Android tablet or UWP.
				int Column(int phone, int tablet, int uwp)
				{
					if (Device.RuntimePlatform == Device.Android)
					{
						if (Device.Idiom == TargetIdiom.Phone)
						{
							return phone;
						}
						if (Device.Idiom == TargetIdiom.Tablet)
						{
							return tablet;
						}
						return 0;
					}
					return Device.RuntimePlatform == Device.UWP ? uwp : 0;
				}

				Style FindStyle(string key)
				{
					// Returns the first match among parentValues' resources in their order,
					// falling back to application resources when none matches or the list is null.
					if (parentValues != null)
					{
						foreach (var parent in parentValues)
						{
							if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
							{
								return (Style)value;
							}
						}
					}
					return (Style)Application.Current.Resources[key];
				}
			}
		}
	}
}
