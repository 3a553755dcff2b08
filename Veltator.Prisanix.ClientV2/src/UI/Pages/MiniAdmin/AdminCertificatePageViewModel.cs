/*
 * Supplies the admin list base with one CertificateModel per stored certificate and opens a dialog
 * to register a new one. Every flag is computed against a single captured instant, so the current,
 * expiring and expired flags never disagree. The list is reloaded after the dialog closes,
 * whatever its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;
using Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    /// <summary>
    /// The company's fiscal certificates on this device, newest first: the current one is the
    /// newest that is valid now, one that ends within 30 days is expiring; a new one is loaded
    /// through AdminCertificateDialog.
    /// </summary>
    public class AdminCertificatePageViewModel : ViewModelAdminBase<CertificateModel>
    {
        private readonly IDialogService _dialogCommonService;

        public AdminCertificatePageViewModel(INavigationService navigationService, IDialogService dialogService) : base(navigationService)
        {
            _dialogCommonService = dialogService;
        }

        protected override async Task NewItemInternal()
        {
            await _dialogCommonService.ShowDialogAsync<AdminCertificateDialog, CertificateRegistrationData>(this, new CertificateRegistrationData(), cancelable: true, 450);
            // Reloading is what shows a certificate added in the dialog.
            await LoadListData();
        }

        protected override async Task<List<CertificateModel>> LoadListDataInternal()
        {
            var now = DateTimeOffset.Now;
            var certificates = (await _databaseConfig.AsyncConnection.Table<Certificate>().ToListAsync()).OrderByDescending(x => x.ValidFrom).ToList();
            // Because the list is sorted newest first, this picks the latest-starting certificate
            // valid now. It is null when none is valid, and then no row is current.
            var current = certificates.FirstOrDefault(x => x.ValidFrom <= now && x.ValidTo >= now);
            TotalItems = certificates.Count;
            // For example, a certificate ending in 10 days is expiring and may also be current.
            // One that ended yesterday is only expired.
            return certificates.Select(x => new CertificateModel
            {
                ID = x.ID,
                ValidFrom = x.ValidFrom,
                ValidTo = x.ValidTo,
                IsCurrent = x == current,
                IsExpiring = x.ValidTo >= now && x.ValidTo < now.AddDays(30),
                HasExpired = x.ValidTo < now
            }).ToList();
        }
    }
}
