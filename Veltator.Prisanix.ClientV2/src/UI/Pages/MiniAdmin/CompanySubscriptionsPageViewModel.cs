/*
 * Shows the company's subscriptions stored locally and lets the user renew one.
 * LoadListDataInternal reads the whole table, maps it to models and sorts them newest ValidFrom
 * first. Editing a row is the renewal: the server supplies durations and prices for the row's
 * terminal count, the user picks one and accepts the terms, and the server records the renewal. On
 * success the local table is replaced with the server's full list before the page reloads. Any
 * exception on that path ends in a network alert and a log entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    /// <summary>
    /// The company's subscriptions from the local table, newest first; "Produlji" renews one for
    /// a duration chosen from the server's prices, and the subscriptions are then read again from
    /// the server into the local table.
    /// </summary>
    public class CompanySubscriptionsPageViewModel : ViewModelAdminBase<CompanySubscriptionModel>
    {
        public CompanySubscriptionsPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        protected override async Task<List<CompanySubscriptionModel>> LoadListDataInternal()
        {
            var subscriptions = await _databaseConfig.AsyncConnection.Table<CompanySubscription>().ToListAsync();
            TotalItems = subscriptions.Count;
            return _mapper.Map<List<CompanySubscriptionModel>>(subscriptions.OrderByDescending(x => x.ValidFrom).ToList());
        }

        protected override async Task EditItemInternal(CompanySubscriptionModel item)
        {
            try
            {
                // The row's IncludedTerminals is sent here and again as NumberOfTerminals below,
                // so the offered durations match the renewal request.
                var durations = (await _posClient.GetSubscriptionDurationsAndPricesAsync(item.IncludedTerminals)).ToList();
                var choice = await UserDialogs.Instance.ActionSheetAsync("Produljenje pretplate " + item.PaymentNumber, "Odustani", null, null, durations.Select(x => x.Name).ToArray());
                // The duration is found by the text the sheet returns; when that text matches no
                // name, as on cancel, nothing is renewed. Among equal names the first wins.
                var duration = durations.FirstOrDefault(x => x.Name == choice);
                if (duration == null)
                    return;
                // Declining the terms ends here, before any server call.
                if (!await UserDialogs.Instance.ConfirmAsync("Produljenjem pretplate prihvaćate uvjete korištenja usluge.", "Produljenje pretplate", "Prihvaćam", "Odustani"))
                    return;

                ServerResponseData serverResponseData;
                // The loading dialog covers the renewal call, the list download and the local
                // rewrite, and it closes on leaving the block, before any alert.
                using (UserDialogsHelper.DelayedLoadingDialog("Produljenje pretplate..."))
                {
                    // AreServiceTermsAccepted is true because the confirmation above was accepted.
                    serverResponseData = await _posClient.Admin_InsertRenewedSubscriptionAsync(new SubscriptionRenewEditData
                    {
                        SubscriptionID = item.SubscriptionID,
                        SelectedSubscriptionLength = duration.ID,
                        NumberOfTerminals = item.IncludedTerminals,
                        AreServiceTermsAccepted = true,
                        IsSubscriptionInvoiceSentByEmail = _settings.CompanySettings?.IsSubscriptionInvoiceSentByEmail
                    });
                    if (!serverResponseData.Error.Value)
                    {
                        var subscriptions = _mapper.Map<List<CompanySubscription>>(await _posClient.GetAllSubscriptionsAsync());
                        // Delete and insert run in one transaction, so a failed insert does not
                        // leave the local table emptied.
                        await _databaseConfig.AsyncConnection.RunInTransactionAsync(connection =>
                        {
                            connection.DeleteAll<CompanySubscription>();
                            connection.InsertAll(subscriptions);
                        });
                    }
                }

                if (serverResponseData.Error.Value)
                    await UserDialogs.Instance.AlertAsync(serverResponseData.Message ?? "", "Greška", "U redu");
                // The list reloads whether or not the server reported an error.
                await LoadListData();
            }
            catch (Exception ex)
            {
                // The same wrapped exception, carrying the user message and the original as inner,
                // goes to both the alert and the log.
                var smex = new SimpleMessageException("Greška prilikom produljenja pretplate. Molimo provjerite vezu na internet i pokušajte ponovo.", ex);
                await UserDialogsHelper.NetworkExceptionAlert(smex, false);
                LogHelpers.LogException(smex);
            }
        }
    }
}
