/*
 * Builds the row layout for a list of tax-group recapitulation lines, and the view model that
 * loads and prints those lines. Each row binds three labels to one SimplifiedTaxRecapitulation
 * item. The view model fetches the items for the selected date interval from the POS client and
 * maps them. It then wraps the same full list in a POS report for printing. Both loading and
 * printing read the start and end dates from Parameter, so both dates must be set first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using AutoMapper;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Reports;
using Prism.Navigation;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
	public partial class RecapitulationByTaxGroupsReportPage : ContentPage
	{
		private DataTemplate CreateReportItemTemplate()
		{
			// The factory runs for each realized row, so every cell gets its own grid and labels.
			// The tax type column stretches, and the two amount columns are fixed at 120 units.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,120,120")
				};

				// Only Android (50) and UWP (40) get a fixed single-row height. Other platforms
				// get no row definitions and keep the grid's default sizing.
				string rowHeight = null;
				if (Device.RuntimePlatform == Device.Android)
					rowHeight = "50";
				else if (Device.RuntimePlatform == Device.UWP)
					rowHeight = "40";

				if (rowHeight != null)
					grid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString(rowHeight);

				grid.RowSpacing = 0;

				var taxTypeLabel = new Label
				{
					Style = GetReportLabelStyle()
				};
				Grid.SetColumn(taxTypeLabel, 0);
				taxTypeLabel.SetBinding(Label.TextProperty, nameof(SimplifiedTaxRecapitulation.TaxTypeFormatted));
				grid.Children.Add(taxTypeLabel);

				var taxAmountLabel = new Label
				{
					HorizontalTextAlignment = TextAlignment.End,
					Style = GetReportLabelStyle()
				};
				Grid.SetColumn(taxAmountLabel, 1);
				// {0:C} formats the amount as currency for the current culture, not as a bare
				// number.
				taxAmountLabel.SetBinding(Label.TextProperty, nameof(SimplifiedTaxRecapitulation.TaxAmount), stringFormat: "{0:C}");
				grid.Children.Add(taxAmountLabel);

				var taxBaseLabel = new Label
				{
					HorizontalTextAlignment = TextAlignment.End,
					Style = GetReportLabelStyle()
				};
				Grid.SetColumn(taxBaseLabel, 2);
				taxBaseLabel.SetBinding(Label.TextProperty, nameof(SimplifiedTaxRecapitulation.TaxBase), stringFormat: "{0:C}");
				grid.Children.Add(taxBaseLabel);

				var cell = new ListViewTemplateCell
				{
					View = grid
				};
				return cell;
			});
		}

		private Style GetReportLabelStyle()
		{
			// Page-level resources take precedence, so this page can override the shared
			// ReportLabel style.
			if (Resources != null && Resources.TryGetValue("ReportLabel", out var value))
				return (Style)value;

			return (Style)Application.Current.Resources["ReportLabel"];
		}
	}

	public class RecapitulationByTaxGroupsReportPageViewModel
		: ViewModelReportBase<SimplifiedTaxRecapitulation>
	{ 
        public RecapitulationByTaxGroupsReportPageViewModel(
            INavigationService navigationService
        )
            : base(navigationService)
        {

        }

        protected override async Task<IPrintable> GetPrintableItemInternal(SimplifiedTaxRecapitulation item)
        {
			// The item argument is not used. The printout covers every loaded row in ReportItems
			// for the same date range as the list.
			var posReport = new RecapitulationByTaxGroupsPos(
				_applicationManager.PrinterSettings,
				ReportItems,
				Parameter.DateInterval.StartDate.Value,
				Parameter.DateInterval.EndDate.Value,
				_settings.Company,
				_settings.Location
			);

			// Without print permission, the preview allows no print operation.
			var allowedOperation = CanPrint ? PrintPreviewOperation.PrintA4 : PrintPreviewOperation.None;
            return new PosPrintable(
                posReport,
				allowedOperation,
				Parameter.DisplayName,
                Parameter.LoadingDialogDocumentTitle
			);
        }

        protected override async Task<List<SimplifiedTaxRecapitulation>> LoadListDataInternal(int? page)
        {
            // SpecifyKind only relabels the picked dates as UTC and leaves the clock value
            // unchanged, so a local midnight is sent as midnight UTC.
            var items = await _posClient.GetSimplifiedTaxRecapitulationAsync(
                DateTime.SpecifyKind(Parameter.DateInterval.StartDate.Value, DateTimeKind.Utc),
                DateTime.SpecifyKind(Parameter.DateInterval.EndDate.Value, DateTimeKind.Utc)
            );
            // The page argument is ignored because the whole interval comes back in one call. The
            // total is therefore the row count of this single load.
            TotalItems = items.Count;

            return _mapper.Map<List<SimplifiedTaxRecapitulation>>(items);
        }

    }
}
