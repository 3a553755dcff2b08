/*
 * Shows toasts at the bottom of the screen through Acr.UserDialogs. The default duration is three
 * seconds. Error toasts use IndianRed and all others use a fixed RGB colour, always with white
 * text.
 */
using Acr.UserDialogs;
using Veltator.Prisanix.ClientV2.Helpers;
using System;
using Xamarin.Forms;
using Color = System.Drawing.Color;

namespace Veltator.Prisanix.ClientV2.Uwp.Services
{
    public class ToastService : IToastService
    {
        public void ShowToast(string message, bool isError = false)
            => ShowToast(message, TimeSpan.FromSeconds(3), isError);

        public void ShowToast(string message, TimeSpan duration, bool isError = false)
        {
            var toast = new ToastConfig(message)
            {
                Position = ToastPosition.Bottom,
                Duration = duration,
                BackgroundColor = isError ? Color.IndianRed : Color.FromArgb(38, 153, 251),
                MessageTextColor = Color.White
            };

            UserDialogs.Instance.Toast(toast);
        }
    }
}
