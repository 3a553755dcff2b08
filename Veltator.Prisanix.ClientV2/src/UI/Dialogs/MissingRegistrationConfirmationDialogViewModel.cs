using System;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs
{
    /// <summary>
    /// Stays open while the company's registration is unconfirmed: every few seconds it asks the
    /// server, and once the company is confirmed it marks the device's Registration confirmed and
    /// closes. It shows the support contacts meanwhile.
    /// </summary>
    public class MissingRegistrationConfirmationDialogViewModel : DialogViewModelCommon
    {
        private readonly IAppConfiguration _appConfiguration;
        private bool _isOpen;

        public string FiskalnaSupportPhone => _appConfiguration.FiskalnaSupportPhone;
        public string FiskalnaSupportWhatsApp => _appConfiguration.FiskalnaSupportWhatsApp;
        public string FiskalnaSupportEmail => _appConfiguration.FiskalnaSupportEmail;

        public MissingRegistrationConfirmationDialogViewModel(IAppConfiguration appConfiguration)
        {
            _appConfiguration = appConfiguration;
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            _isOpen = true;
            Device.StartTimer(TimeSpan.FromSeconds(3), () =>
            {
                CheckConfirmation();
                return _isOpen;
            });
        }

        public override void OnDialogClosed()
        {
            base.OnDialogClosed();
            _isOpen = false;
        }

        /// <summary>
        /// A server that does not answer is asked again at the next tick.
        /// </summary>
        private async void CheckConfirmation()
        {
            try
            {
                if (!await _posClient.IsCompanyRegistrationConfirmedAsync(_settings.Registration.CompanyID) || !_isOpen)
                    return;
            }
            catch (Exception)
            {
                return;
            }
            _isOpen = false;
            _settings.Registration.IsConfirmed = true;
            _databaseConfig.ConnectionWithLock.Update(_settings.Registration);
            CloseDialog();
        }
    }
}
