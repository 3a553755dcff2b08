/*
 * Edits a company's additional settings in a dialog. The settings cover residence-tax items,
 * quotation fiscalization and several checkbox flags. When the dialog opens, PopulateData fills
 * ItemList from the local database and selects the current residence-tax items. Submitting passes
 * Parameter to ExecuteSaveItem. SaveItemInternal validates, copies the selections into the
 * CompanySetting through PopulateItem, and sends it to the server. Only after a successful reply
 * does it write the result to the local database and the shared settings, raise
 * CompanySettingsChangedEvent and close. Parameter and the two selected items are the state shared
 * by the commands, the validator and the save path.
 */
using Acr.UserDialogs;
using AutoMapper;
using CloneExtensions;
using FluentValidation;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Database;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Prism.Commands;
using Prism.Events;
using Prism.Services.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    /// <summary>
    /// Checks the view model's current selections before saving; its rules read Parameter and the
    /// two selected items.
    /// </summary>
    public class AdminCompanySettingsDialogViewModelValidator : AbstractValidator<AdminCompanySettingsDialogViewModel>
    {
        public AdminCompanySettingsDialogViewModelValidator()
        {
            // With the residence-tax module switched on, both selections must be real items, so
            // the "-" placeholder with ID 0 fails here.
            When(x => x.Parameter.ResidenceTaxModule, () =>
            {
                RuleFor(x => x.SelectedResidenceTaxAdults.ID).GreaterThan(0).WithMessage("Molimo odaberite artikl boravišne pristojbe za odrasle!");
                RuleFor(x => x.SelectedResidenceTaxChildren.ID).GreaterThan(0).WithMessage("Molimo odaberite artikl boravišne pristojbe za djecu!");
            });
            // The distinctness rule is skipped only when both selections are the placeholder. For
            // example, adults 5 with children 5 fails, adults 5 with children 0 passes, and 0 with
            // 0 is not checked.
            When(x => x.SelectedResidenceTaxAdults.ID != 0 || x.SelectedResidenceTaxChildren.ID != 0, () =>
            {
                RuleFor(x => x.SelectedResidenceTaxChildren.ID).NotEqual(x => x.SelectedResidenceTaxAdults.ID).WithMessage("Odabrani artikli moraju biti različiti!");
            });
            RuleFor(x => x.Parameter.UserDefinedBuyersName).MaximumLength(20).WithMessage("Dozvoljen je unos do 20 znakova!");
        }
    }

    public class AdminCompanySettingsDialogViewModel : AdminDialogViewModelBase<CompanySetting, AdminCompanySettingsDialogViewModelValidator>
    {
        /// <summary>
        /// These values are published as integers through PerformFocusEvent to identify which
        /// checkbox was toggled, so reordering the members changes the numbers sent.
        /// </summary>
        public enum CheckBoxFocus
        {
            ResidenceTaxModule,
            RequireR1R2BuyerInfo,
            AnchorInvoiceFooterAtBottom,
            IsSubscriptionInvoiceSentByEmail
        }

        private EnumKeyValue _selectedQuotationFiscalizationType;
        public EnumKeyValue SelectedQuotationFiscalizationType
        {
            get => _selectedQuotationFiscalizationType;
            set { if (Equals(_selectedQuotationFiscalizationType, value)) return; _selectedQuotationFiscalizationType = value; OnPropertyChanged(nameof(SelectedQuotationFiscalizationType)); }
        }

        /// <summary>
        /// Builds a fresh read-only collection from the QuotationFiscalizationTypes enum on each
        /// read.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<EnumKeyValue> QuotationFiscalizationTypes => EnumHelpers.GetReadOnlyCollection<QuotationFiscalizationTypes>();

        /// <summary>
        /// The first entry is always the ID 0 placeholder added in PopulateData, which the fallback
        /// selections rely on.
        /// </summary>
        public ObservableCollection<ItemModel> ItemList { get; } = new ObservableCollection<ItemModel>();

        private ItemModel _selectedResidenceTaxAdults;
        public ItemModel SelectedResidenceTaxAdults
        {
            get => _selectedResidenceTaxAdults;
            set { if (Equals(_selectedResidenceTaxAdults, value)) return; _selectedResidenceTaxAdults = value; OnPropertyChanged(nameof(SelectedResidenceTaxAdults)); }
        }

        private ItemModel _selectedResidenceTaxChildren;
        public ItemModel SelectedResidenceTaxChildren
        {
            get => _selectedResidenceTaxChildren;
            set { if (Equals(_selectedResidenceTaxChildren, value)) return; _selectedResidenceTaxChildren = value; OnPropertyChanged(nameof(SelectedResidenceTaxChildren)); }
        }

        private DelegateCommand _residenceTaxModuleCheckedCommand;
        /// <summary>
        /// The command is created lazily on first access. Its can-execute returns false while the
        /// command's IsActive flag is set, which blocks re-entry during a run.
        /// </summary>
        public DelegateCommand ResidenceTaxModuleCheckedCommand => _residenceTaxModuleCheckedCommand ?? (_residenceTaxModuleCheckedCommand = new DelegateCommand(ExecuteResidenceTaxModuleChecked, () => !ResidenceTaxModuleCheckedCommand.IsActive));
        /// <summary>
        /// Leaves the flag itself alone and only raises a change notification for Parameter so that
        /// bindings to its members re-read it.
        /// </summary>
        private async void ExecuteResidenceTaxModuleChecked() => await Execute(ResidenceTaxModuleCheckedCommand, async () =>
        {
            RaisePropertyChanged(nameof(Parameter));
        });

        private DelegateCommand _toggleResidenceTaxModuleCheckedCommand;
        public DelegateCommand ToggleResidenceTaxModuleCheckedCommand => _toggleResidenceTaxModuleCheckedCommand ?? (_toggleResidenceTaxModuleCheckedCommand = new DelegateCommand(ExecuteToggleResidenceTaxModuleChecked, () => !ToggleResidenceTaxModuleCheckedCommand.IsActive));
        /// <summary>
        /// Flips the flag in code, refreshes Parameter bindings, and then publishes focus index 0
        /// for the residence-tax checkbox.
        /// </summary>
        private async void ExecuteToggleResidenceTaxModuleChecked() => await Execute(ToggleResidenceTaxModuleCheckedCommand, async () =>
        {
            Parameter.ResidenceTaxModule = !Parameter.ResidenceTaxModule;
            RaisePropertyChanged(nameof(Parameter));
            _eventAggregator.GetEvent<PerformFocusEvent>().Publish((int)CheckBoxFocus.ResidenceTaxModule);
        });

        private DelegateCommand _requireR1R2BuyerInfoCheckedCommand;
        /// <summary>
        /// Same lazy creation and IsActive guard as the residence-tax command, applied to the
        /// buyer-info flag.
        /// </summary>
        public DelegateCommand RequireR1R2BuyerInfoCheckedCommand => _requireR1R2BuyerInfoCheckedCommand ?? (_requireR1R2BuyerInfoCheckedCommand = new DelegateCommand(ExecuteRequireR1R2BuyerInfoChecked, () => !RequireR1R2BuyerInfoCheckedCommand.IsActive));
        private async void ExecuteRequireR1R2BuyerInfoChecked() => await Execute(RequireR1R2BuyerInfoCheckedCommand, async () =>
        {
            RaisePropertyChanged(nameof(Parameter));
        });

        private DelegateCommand _toggleRequireR1R2BuyerInfoCheckedCommand;
        public DelegateCommand ToggleRequireR1R2BuyerInfoCheckedCommand => _toggleRequireR1R2BuyerInfoCheckedCommand ?? (_toggleRequireR1R2BuyerInfoCheckedCommand = new DelegateCommand(ExecuteToggleRequireR1R2BuyerInfoChecked, () => !ToggleRequireR1R2BuyerInfoCheckedCommand.IsActive));
        /// <summary>
        /// Toggles RequireR1R2BuyerInfo and publishes focus index 1.
        /// </summary>
        private async void ExecuteToggleRequireR1R2BuyerInfoChecked() => await Execute(ToggleRequireR1R2BuyerInfoCheckedCommand, async () =>
        {
            Parameter.RequireR1R2BuyerInfo = !Parameter.RequireR1R2BuyerInfo;
            RaisePropertyChanged(nameof(Parameter));
            _eventAggregator.GetEvent<PerformFocusEvent>().Publish((int)CheckBoxFocus.RequireR1R2BuyerInfo);
        });

        private DelegateCommand _anchorInvoiceFooterAtBottomCheckedCommand;
        /// <summary>
        /// Only refreshes bindings to Parameter; the footer flag is not changed here.
        /// </summary>
        public DelegateCommand AnchorInvoiceFooterAtBottomCheckedCommand => _anchorInvoiceFooterAtBottomCheckedCommand ?? (_anchorInvoiceFooterAtBottomCheckedCommand = new DelegateCommand(ExecuteAnchorInvoiceFooterAtBottomChecked, () => !AnchorInvoiceFooterAtBottomCheckedCommand.IsActive));
        private async void ExecuteAnchorInvoiceFooterAtBottomChecked() => await Execute(AnchorInvoiceFooterAtBottomCheckedCommand, async () =>
        {
            RaisePropertyChanged(nameof(Parameter));
        });

        private DelegateCommand _toggleAnchorInvoiceFooterAtBottomCheckedCommand;
        public DelegateCommand ToggleAnchorInvoiceFooterAtBottomCheckedCommand => _toggleAnchorInvoiceFooterAtBottomCheckedCommand ?? (_toggleAnchorInvoiceFooterAtBottomCheckedCommand = new DelegateCommand(ExecuteToggleAnchorInvoiceFooterAtBottomChecked, () => !ToggleAnchorInvoiceFooterAtBottomCheckedCommand.IsActive));
        /// <summary>
        /// Toggles AnchorInvoiceFooterAtBottom and publishes focus index 2.
        /// </summary>
        private async void ExecuteToggleAnchorInvoiceFooterAtBottomChecked() => await Execute(ToggleAnchorInvoiceFooterAtBottomCheckedCommand, async () =>
        {
            Parameter.AnchorInvoiceFooterAtBottom = !Parameter.AnchorInvoiceFooterAtBottom;
            RaisePropertyChanged(nameof(Parameter));
            _eventAggregator.GetEvent<PerformFocusEvent>().Publish((int)CheckBoxFocus.AnchorInvoiceFooterAtBottom);
        });

        private DelegateCommand _isSubscriptionInvoiceSentByEmailCheckedCommand;
        /// <summary>
        /// Only refreshes Parameter bindings for the subscription email flag.
        /// </summary>
        public DelegateCommand IsSubscriptionInvoiceSentByEmailCheckedCommand => _isSubscriptionInvoiceSentByEmailCheckedCommand ?? (_isSubscriptionInvoiceSentByEmailCheckedCommand = new DelegateCommand(ExecuteIsSubscriptionInvoiceSentByEmailChecked, () => !IsSubscriptionInvoiceSentByEmailCheckedCommand.IsActive));
        private async void ExecuteIsSubscriptionInvoiceSentByEmailChecked() => await Execute(IsSubscriptionInvoiceSentByEmailCheckedCommand, async () =>
        {
            RaisePropertyChanged(nameof(Parameter));
        });

        private DelegateCommand _toggleIsSubscriptionInvoiceSentByEmailCheckedCommand;
        public DelegateCommand ToggleIsSubscriptionInvoiceSentByEmailCheckedCommand => _toggleIsSubscriptionInvoiceSentByEmailCheckedCommand ?? (_toggleIsSubscriptionInvoiceSentByEmailCheckedCommand = new DelegateCommand(ExecuteToggleIsSubscriptionInvoiceSentByEmailChecked, () => !ToggleIsSubscriptionInvoiceSentByEmailCheckedCommand.IsActive));
        /// <summary>
        /// Toggles IsSubscriptionInvoiceSentByEmail and publishes focus index 3, the last
        /// CheckBoxFocus value.
        /// </summary>
        private async void ExecuteToggleIsSubscriptionInvoiceSentByEmailChecked() => await Execute(ToggleIsSubscriptionInvoiceSentByEmailCheckedCommand, async () =>
        {
            Parameter.IsSubscriptionInvoiceSentByEmail = !Parameter.IsSubscriptionInvoiceSentByEmail;
            RaisePropertyChanged(nameof(Parameter));
            _eventAggregator.GetEvent<PerformFocusEvent>().Publish((int)CheckBoxFocus.IsSubscriptionInvoiceSentByEmail);
        });

        /// <summary>
        /// Both the End and Enter keys submit. The submit command saves whatever Parameter holds at
        /// execution time.
        /// </summary>
        public AdminCompanySettingsDialogViewModel() : base()
        {
            SubmitOnEndKey = true;
            SubmitOnEnterKey = true;
            SubmitDelegateCommand = new DelegateCommand(async () => await ExecuteSaveItem(Parameter));
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            // The base handling runs before PopulateData, which reads Parameter immediately.
            base.OnDialogOpened(parameters);
            PopulateData();
        }

        private async void PopulateData()
        {
            DialogTitle = "Uređivanje dodatnih postavki";
            // A positive ID means an existing settings row; zero or less is treated as new.
            IsEdit = Parameter.ID > 0;

            // Only items whose ItemTypeID is 1 or 2 are offered, sorted by name.
            var items = (await _databaseConfig.AsyncConnection.QueryAsync<ItemModel>($"select * from View_Items where {nameof(Item.ItemTypeID)} = 1 or {nameof(Item.ItemTypeID)} = 2")).OrderBy(x => x.Name).ToList();

            // The placeholder goes first so that ItemList.First() returns it as the fallback
            // selection. PopulateItem later turns its ID 0 into null.
            ItemList.Add(new ItemModel() { ID = 0, Name = "-" });
            items.ForEach(x => ItemList.Add(x));

            SelectedQuotationFiscalizationType = Parameter.FiscalizeQuotations.ToEnumKeyValue();
            // A null ResidenceTaxAdultsID matches nothing, so it falls back to the placeholder
            // without a message. A stored ID such as 42 that is missing from the list also falls
            // back, but an alert is shown first.
            SelectedResidenceTaxAdults = ItemList.FirstOrDefault(item => item.ID == Parameter.ResidenceTaxAdultsID);
            if (SelectedResidenceTaxAdults == null)
            {
                if (Parameter.ResidenceTaxAdultsID != null)
                    await UserDialogs.Instance.AlertAsync("Artikl boravišne pristojbe za odrasle nije pronađen. Molimo odaberite drugi.", null, "U redu");
                SelectedResidenceTaxAdults = ItemList.First();
            }
            // Same lookup and fallback as the adults item, applied to the children item.
            SelectedResidenceTaxChildren = ItemList.FirstOrDefault(item => item.ID == Parameter.ResidenceTaxChildrenID);
            if (SelectedResidenceTaxChildren == null)
            {
                if (Parameter.ResidenceTaxChildrenID != null)
                    await UserDialogs.Instance.AlertAsync("Artikl boravišne pristojbe za djecu nije pronađen. Molimo odaberite drugi.", null, "U redu");
                SelectedResidenceTaxChildren = ItemList.First();
            }

            RaisePropertyChanged(nameof(ItemList));
        }

        protected override async Task SaveItemInternal(CompanySetting item)
        {
            try
            {
                // A failed validation ends the save silently here, with nothing sent or stored.
                if (!await Validate()) return;

                // PopulateItem must run before mapping so that the API payload carries the current
                // selections.
                await PopulateItem(item);
                CompanySettingEditData apiCompanySettings = _mapper.Map<CompanySettingEditData>(item);
                ServerResponseData serverResponseData;
                using (UserDialogsHelper.DelayedLoadingDialog("Spremanje dodatnih postavki...", 500, true))
                {
                    await Task.Delay(1000);
                    // An existing row (ID > 0) is updated and anything else is inserted.
                    // FiscalizeQuotations is also passed separately as an integer.
                    if (item.ID > 0)
                        serverResponseData = await _posClient.Admin_UpdateCompanySettingsAsync(apiCompanySettings, (int)item.FiscalizeQuotations);
                    else
                        serverResponseData = await _posClient.Admin_InsertCompanySettingsAsync(apiCompanySettings, (int)item.FiscalizeQuotations);
                }

                // Error is read with .Value, so a null flag throws and ends in the catch block's
                // alert.
                if (serverResponseData.Error.Value)
                {
                    await UserDialogs.Instance.AlertAsync(serverResponseData.Message ?? "", "Greška", "U redu");
                }
                else
                {
                    // A clone of the mapped settings becomes the local copy. The company's own
                    // FiscalizeQuotations field is kept in step with it.
                    CompanySetting dbCompanySettings = CloneFactory.GetClone(_mapper.Map<CompanySetting>(item));
                    Company company = await _databaseConfig.AsyncConnection.Table<Company>().FirstOrDefaultAsync();
                    company.FiscalizeQuotations = (int)dbCompanySettings.FiscalizeQuotations;
                    // The server-assigned ID replaces the local one so that later edits take the
                    // update branch.
                    dbCompanySettings.ID = (int)serverResponseData.ID;
                    if (item.ID > 0)
                    {
                        await _databaseConfig.AsyncConnection.UpdateAsync(dbCompanySettings);
                    }
                    else
                    {
                        // Before inserting a new row, all existing settings rows are deleted,
                        // leaving exactly one row in the table.
                        await _databaseConfig.AsyncConnection.DeleteAllAsync<CompanySetting>();
                        await _databaseConfig.AsyncConnection.InsertAsync(dbCompanySettings);
                    }
                    await _databaseConfig.AsyncConnection.UpdateAsync(company);
                    // The shared settings are replaced only after both database writes succeed.
                    // Subscribers are then notified and the dialog closes.
                    _settings.CompanySettings = dbCompanySettings;
                    _settings.Company = company;

                    _eventAggregator.GetEvent<CompanySettingsChangedEvent>().Publish();

                    CloseDialog();
                }
            }
            catch (Exception exc)
            {
                // Any failure, whether network, server or database, is wrapped with a connection
                // message, shown and logged, and the dialog stays open for another try.
                SimpleMessageException smex = new SimpleMessageException("Greška prilikom spremanja dodatnih postavki. Molimo provjerite vezu na internet i pokušajte ponovo.", exc);
                await UserDialogsHelper.NetworkExceptionAlert(smex, false);
                smex.LogException();
            }
        }

        protected override Task DeleteItemInternal(CompanySetting item)
        {
            // Deleting company settings is not offered by this dialog.
            throw new NotSupportedException();
        }

        protected override Task PopulateItem(CompanySetting item)
        {
            // CompanyID always comes from the currently loaded company, not from the edited item.
            item.CompanyID = _settings.Company.ID;
            item.FiscalizeQuotations = (QuotationFiscalizationTypes)SelectedQuotationFiscalizationType.ID;
            item.ResidenceTaxAdultsID = SelectedResidenceTaxAdults.ID;
            // The placeholder ID 0 becomes null, so "-" clears the link. For example, ID 17 stays
            // 17 while ID 0 becomes null.
            if (item.ResidenceTaxAdultsID == 0) item.ResidenceTaxAdultsID = null;
            item.ResidenceTaxChildrenID = SelectedResidenceTaxChildren.ID;
            if (item.ResidenceTaxChildrenID == 0) item.ResidenceTaxChildrenID = null;
            return Task.CompletedTask;
        }

        protected override Task SaveItemAlternateInternal(CompanySetting item)
        {
            // The alternate save path is not used by this dialog.
            throw new NotSupportedException();
        }
    }
}
