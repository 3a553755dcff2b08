using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services.Dialogs;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    /// <summary>
    /// Navigation to a page, and dialogs, that hand one object on: the page's or dialog's view
    /// model reads it back as its Parameter, and a dialog returns its result the same way.
    /// </summary>
    public static class NavigationExtensions
    {
        public const string ParameterKey = "Parameter";

        public static Task<INavigationResult> NavigateAsync<TPage, TParam>(this INavigationService navigationService, TParam parameter)
        {
            return navigationService.NavigateAsync(typeof(TPage).Name, parameter, false);
        }

        /// <summary>
        /// The navigation service itself chooses how the page is shown (pushed, as a flyout's
        /// detail, or modal), so useModalNavigation only says what the caller expects.
        /// </summary>
        public static Task<INavigationResult> NavigateAsync(this INavigationService navigationService, string name, object parameter, bool useModalNavigation)
        {
            return navigationService.NavigateAsync(name, new NavigationParameters { { ParameterKey, parameter } });
        }

        /// <summary>
        /// Opens the dialog TDialog on the parameter and gives back the dialog's result, or
        /// default when it was cancelled. A cancelable dialog also closes on a tap beside it.
        /// </summary>
        public static Task<TParam> ShowDialogAsync<TDialog, TParam>(this IDialogService dialogService, object caller, TParam parameter, bool cancelable, int widthRequest)
        {
            var result = new TaskCompletionSource<TParam>();
            var parameters = new DialogParameters
            {
                { ParameterKey, parameter },
                { "closeOnBackgroundTapped", cancelable },
                { "DrawerWidth", widthRequest }
            };
            dialogService.ShowDialog(typeof(TDialog).Name, parameters, dialogResult =>
            {
                if (dialogResult.Exception != null)
                    result.SetException(dialogResult.Exception);
                else
                    result.SetResult(dialogResult.Parameters != null && dialogResult.Parameters.TryGetValue(ParameterKey, out TParam value) ? value : default);
            });
            return result.Task;
        }
    }
}
