/*
 * Loads company settings from the local database into one display model for an admin page, and
 * opens an edit dialog for it. LoadListDataInternal reads every settings row and the first company
 * row, maps the rows, takes quotation fiscalization from the company row and turns the
 * residence-tax item IDs into display names. Editing waits for the dialog to close and then
 * reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.UI.Dialogs;
using Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
	public partial class AdminCompanySettingsPage:ContentPage { }

	public class AdminCompanySettingsPageViewModel:ViewModelAdminBase<CompanySettingsModel>
	{
		internal IDialogService _dialogCommonService;

		public int? FiscalizeQuotations
		{
			get { return this._fiscalizeQuotations; }
			set
			{
				// Equals covers both-null values, so assigning the current value, including null
				// over null, raises no change notification.
				if (Equals(this._fiscalizeQuotations, value)) return;
				this._fiscalizeQuotations = value;
				OnPropertyChanged(nameof(FiscalizeQuotations));
			}
		}
		private int? _fiscalizeQuotations;

		public AdminCompanySettingsPageViewModel(INavigationService navigationService) : base(navigationService)
		{

			
		}

		protected override async Task EditItemInternal(CompanySettingsModel item)
		{
			await _dialogCommonService.ShowDialogAsync<AdminCompanySettingsDialog, CompanySettingsModel>(this, item, cancelable: true, 450);
			// The reload runs after the dialog closes, so the page shows the values the dialog
			// saved.
			await LoadListData();
		}

		protected override async Task<List<CompanySettingsModel>> LoadListDataInternal()
		{
			var data = await this._databaseConfig.AsyncConnection.Table<CompanySetting>().ToListAsync();
			// TotalItems first counts the stored settings rows and is set to 1 further down when
			// there are none.
			TotalItems = data.Count;
			var settings = await _databaseConfig.AsyncConnection.Table<Company>().FirstOrDefaultAsync();

			var result = this._mapper.Map<List<CompanySettingsModel>>(data);
			// Only the first mapped row gets the derived fields below; with zero rows a new
			// default model gets them.
			var cs = result.FirstOrDefault() ?? new CompanySettingsModel();
			// Quotation fiscalization is read from the Company table rather than the settings row,
			// and the stored int (none yet: not fiscalized) is cast to the enum.
			cs.FiscalizeQuotations = (QuotationFiscalizationTypes) (settings.FiscalizeQuotations ?? 0);
			
			// A null ID shows "-"; an ID with no matching Item row shows a not-found message.
			// SingleOrDefault throws if two Item rows share the ID.
			if (cs.ResidenceTaxAdultsID == null) cs.ResidenceTaxAdultsText = "-";
			else cs.ResidenceTaxAdultsText = _databaseConfig.ConnectionWithLock.Table<Item>().SingleOrDefault(x => x.ID == cs.ResidenceTaxAdultsID)?.Name ?? "??? - artikl nije pronađen!";
			
			if (cs.ResidenceTaxChildrenID == null) cs.ResidenceTaxChildrenText = "-";
			else cs.ResidenceTaxChildrenText = _databaseConfig.ConnectionWithLock.Table<Item>().SingleOrDefault(x => x.ID == cs.ResidenceTaxChildrenID)?.Name ?? "??? - artikl nije pronađen!";
			
			// With an empty settings table the default model is added, so the page still has one
			// item to edit.
			if (result.Count == 0)
			{
				result.Add(cs);
				TotalItems = 1;
			}
			
			return result;
		}

	}
}
