// Stand-in for Acr.UserDialogs' UserDialogs and IUserDialogs: alerts, confirms, action sheets and a
// date prompt asked through Xamarin.Forms' own alert and prompt requests on the top page, so that
// whatever hosts Xamarin.Forms shows and answers them; toasts and loading dialogs kept for the host to show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void Alert(string message);
        Task AlertAsync(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        Task<DatePromptResult> DatePromptAsync(DatePromptConfig config);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, System.Threading.CancellationToken? cancelToken = null, params string[] buttons);
        IProgressDialog Loading(string title = null);
        void ShowLoading(string title = null);
        void HideLoading();
        void Toast(ToastConfig config);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new FormsUserDialogs();

        /// <summary>
        /// The loading dialogs being shown, oldest first, for the host to show.
        /// </summary>
        public static IReadOnlyList<IProgressDialog> Showing
        {
            get
            {
                lock (ProgressDialog.Shown) return ProgressDialog.Shown.ToList();
            }
        }

        /// <summary>
        /// The toasts being shown, oldest first, for the host to show.
        /// </summary>
        public static IReadOnlyList<ToastConfig> Toasts
        {
            get
            {
                lock (FormsUserDialogs.Toasts) return FormsUserDialogs.Toasts.ToList();
            }
        }
    }

    internal class FormsUserDialogs : IUserDialogs
    {
        internal static readonly List<ToastConfig> Toasts = new List<ToastConfig>();

        private ProgressDialog _loading;

        public void Alert(string message)
        {
            AlertAsync(message);
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            return Device.InvokeOnMainThreadAsync(() => TopPage().DisplayAlert(title, message, okText ?? "OK"));
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            return Device.InvokeOnMainThreadAsync(() => TopPage().DisplayAlert(title, message, okText ?? "OK", cancelText ?? "Cancel"));
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, System.Threading.CancellationToken? cancelToken = null, params string[] buttons)
        {
            return Device.InvokeOnMainThreadAsync(() => TopPage().DisplayActionSheet(title, cancel, destructive, buttons));
        }

        /// <summary>
        /// Forms has no date picker request, so the date is asked as text in the culture's short
        /// date format, again until it parses and is not before the minimum date.
        /// </summary>
        public async Task<DatePromptResult> DatePromptAsync(DatePromptConfig config)
        {
            var format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            var initial = config.SelectedDate?.ToString(format) ?? "";
            var cancel = config.IsCancellable ? config.CancelText ?? "Cancel" : null;
            while (true)
            {
                var text = await Device.InvokeOnMainThreadAsync(() => TopPage().DisplayPromptAsync(config.Title, null, config.OkText ?? "OK", cancel, format, -1, null, initial));
                if (text == null)
                    return new DatePromptResult(false, config.SelectedDate ?? DateTime.Today);
                if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var date)
                    && (config.MinimumDate == null || date >= config.MinimumDate.Value.Date))
                    return new DatePromptResult(true, date);
                initial = text;
            }
        }

        /// <summary>
        /// The dialog shows once Show is called, so that the caller's DelayedLoadingDialog can
        /// hold it back from short operations.
        /// </summary>
        public IProgressDialog Loading(string title = null)
        {
            return new ProgressDialog(title);
        }

        public void ShowLoading(string title = null)
        {
            _loading?.Hide();
            _loading = new ProgressDialog(title);
            _loading.Show();
        }

        public void HideLoading()
        {
            _loading?.Hide();
            _loading = null;
        }

        public async void Toast(ToastConfig config)
        {
            lock (Toasts) Toasts.Add(config);
            await Task.Delay(config.Duration);
            lock (Toasts) Toasts.Remove(config);
        }

        private static Page TopPage()
        {
            var page = Application.Current.MainPage;
            return page.Navigation.ModalStack.LastOrDefault() ?? page;
        }
    }
}
