/*
 * Sets up a full-screen settings page and wires its view model to a dialog service chosen by
 * platform. The view model comes from the XAML binding context, then gets a registered dialog
 * service on Android or a new drawer service elsewhere.
 */
using DryIoc;
using Prism.DryIoc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminCompanySettingsPage : ContentPage
    {
        private AdminCompanySettingsPageViewModel _viewModel;

        public AdminCompanySettingsPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);


            InitializeComponent();

            // This runs after InitializeComponent so any context the XAML assigns is in place. If
            // the context is null, the assignment in configureDrawerService throws.
            _viewModel = (AdminCompanySettingsPageViewModel)BindingContext;
            configureDrawerService();
        }

        private void configureDrawerService()
        {
            var applicationProvider = App.AppContainer.Resolve<Prism.Common.IApplicationProvider>();
            var container = App.AppContainer.Resolve<Prism.Ioc.IContainerProvider>();
            // The drawer service gets the application and container providers resolved just above.
            _viewModel._dialogCommonService = Device.RuntimePlatform == Device.Android
                ? App.AppContainer.Resolve<Prism.Services.Dialogs.IDialogService>()
                : new Dialogs.DialogDrawerService(applicationProvider, container);
        }
    }
}
