/*
 * Static helpers around Acr.UserDialogs: one turns exceptions into alerts, one creates a delayed
 * loading dialog, and one shows a cancellable date picker. NetworkExceptionAlert checks the
 * exception type in a fixed order: HTTP failure, API error, SimpleMessageException, then anything
 * else. Each case shows one alert and returns.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Log;
using Prism.Events;
using DryIoc;
using System.Net.Http;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public static class UserDialogsHelper
    {
        // parameter određuje koliko dugo mora server radit računski posao da bi GUI prikazao animaciju
        // zato ne stavljati previsoko, tipično 500 ms formatiranje bude
        private const int _delayDialogMs = 500;

        public static async Task NetworkExceptionAlert(Exception ex, bool goOffline = false)
        {
            // Offline is announced for any HttpRequestException, or for any exception when
            // goOffline is true, before the alert is shown.
            if (goOffline || ex is HttpRequestException)
            {
                var eventAggregator = App.AppContainer.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<NetworkConnectivityEvent>().Publish(NetworkStatus.Offline);
            }

            // A connection failure shows only the fixed message and isn't logged.
            if (ex is HttpRequestException)
            {
                await UserDialogs.Instance.AlertAsync(MagicStrings.CannotConnectToServer, "Greška", "U redu");
                return;
            }

            if (ex is ApiException)
            {
                // Server errors show their full ToString, including the stack trace, and aren't
                // logged.
                await UserDialogs.Instance.AlertAsync("Greška na serveru:" + "\n\n" + ex.ToString(), "Greška", "U redu");
                return;
            }

            if (ex is SimpleMessageException)
            {
                // Only a wrapped exception is logged; a message-only one is just shown.
                if (ex.InnerException != null)
                {
                    App.AppContainer.Resolve<ILogService>().LogException(ex);
                }
                await UserDialogs.Instance.AlertAsync(ex.Message, "Greška", "U redu");
                return;
            }

            // Anything unrecognised is logged and shown with its full ToString.
            App.AppContainer.Resolve<ILogService>().LogException(ex);
            await UserDialogs.Instance.AlertAsync("Greška u aplikaciji:" + "\n\n" + ex.ToString(), "Greška", "U redu");
        }

        public static DelayedLoadingDialog DelayedLoadingDialog(string title, int delayMs = _delayDialogMs, bool show = true)
        {
            return new DelayedLoadingDialog(title, delayMs, show);
        }
        public static async Task<DatePromptResultEx> DateTimePrompt(string title, DateTime? currentValue, DateTime? minimumDate = default)
        {
            var config = new DatePromptConfig();
            config.SelectedDate = currentValue;
            config.IsCancellable = true;
            config.OkText = "U redu";
            config.CancelText = "Odustani";
            config.Title = title;
            config.MinimumDate = minimumDate;

            // The picker can be cancelled; the raw result is wrapped in DatePromptResultEx for the
            // caller.
            var retval = await UserDialogs.Instance.DatePromptAsync(config);

            return new DatePromptResultEx(retval);
        }
    }
}
