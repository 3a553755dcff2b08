/*
 * Fills four read-only strings once, in the constructor, from the version service and the app
 * configuration, so the dialog shows them as they were at creation; Esc cancels it.
 */
using Veltator.Prisanix.ClientV2.Helpers;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    /// <summary>
    /// The program's version and the support contacts of the configuration.
    /// </summary>
    public class InfoDialogViewModel : DialogViewModelCommon
    {
        public InfoDialogViewModel(IAppConfiguration appConfiguration, IVersionService versionService)
        {
            // The version is shown as its type's ToString text.
            Version = versionService.GetVersion().ToString();
            SupportPhone = appConfiguration.FiskalnaSupportPhone;
            SupportWhatsApp = appConfiguration.FiskalnaSupportWhatsApp;
            SupportEmail = appConfiguration.FiskalnaSupportEmail;
            CancelOnEscKey = true;
        }

        public string Version { get; }

        public string SupportPhone { get; }

        public string SupportWhatsApp { get; }

        public string SupportEmail { get; }
    }
}
