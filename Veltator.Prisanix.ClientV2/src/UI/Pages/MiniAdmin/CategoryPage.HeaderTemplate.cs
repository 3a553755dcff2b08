/*
 * Builds a header row in code as a two-row grid, with labeled columns above a light gray divider
 * of height 2. On phones the location column is dropped, so the grid has three columns instead of
 * four, and the action label and the divider's span shift to match. Each label takes its style
 * from GetHeaderLabelStyle, which checks the page's resources before the application's.
 */
using Veltator.Prisanix.ClientV2.Common.Enums;
using Veltator.Prisanix.ClientV2.Models;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Prism.Services;
using Telerik.XamarinForms.DataControls.ListView.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AutoMapper;
using Acr.UserDialogs;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
	public partial class CategoryPage : ContentPage
	{
		private object LoadHeaderTemplate()
		{
			// isPhone sets the column count, the action label's column and the divider's span, so
			// these three must stay in agreement.
			bool isPhone = Device.Idiom == TargetIdiom.Phone;

			var header = new Grid
			{
				ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter()
					.ConvertFromInvariantString(isPhone ? "1*,1*,40" : "1*,1*,1*,40"),
				RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter()
					.ConvertFromInvariantString("38,2")
			};

			var nameLabel = new Label
			{
				Margin = new Thickness(15, 0, 0, 0),
				Padding = new Thickness(0),
				Style = GetHeaderLabelStyle(),
				Text = "Naziv"
			};
			Grid.SetColumn(nameLabel, 0);
			header.Children.Add(nameLabel);

			var taxGroupLabel = new Label
			{
				Style = GetHeaderLabelStyle(),
				Text = "Porezna grupa"
			};
			Grid.SetColumn(taxGroupLabel, 1);
			header.Children.Add(taxGroupLabel);

			// On phones this label is hidden and shares column 2 with the action label, so only
			// the action label shows there.
			var locationLabel = new Label
			{
				IsVisible = !isPhone,
				Style = GetHeaderLabelStyle(),
				Text = "Lokacija"
			};
			Grid.SetColumn(locationLabel, 2);
			header.Children.Add(locationLabel);

			var actionLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.End,
				Style = GetHeaderLabelStyle(),
				Text = ""
			};
			Grid.SetColumn(actionLabel, isPhone ? 2 : 3);
			header.Children.Add(actionLabel);

			var divider = new BoxView
			{
				BackgroundColor = Color.LightGray,
				HeightRequest = 2
			};
			Grid.SetRow(divider, 1);
			// The span covers every column: 3 on phones, 4 otherwise.
			Grid.SetColumnSpan(divider, isPhone ? 3 : 4);
			header.Children.Add(divider);

			return header;
		}

		private Style GetHeaderLabelStyle()
		{
			// The page's own resources win. Otherwise the application's resource indexer is used,
			// and it throws if the key is missing there too.
			if (Resources != null && Resources.TryGetValue("ReportHeaderLabel", out var value))
				return (Style)value;

			return (Style)Application.Current.Resources["ReportHeaderLabel"];
		}
	}
}
