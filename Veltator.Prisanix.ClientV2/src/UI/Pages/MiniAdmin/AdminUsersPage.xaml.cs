/*
 * Code-behind that hides the navigation bar, takes its view model from the binding context and
 * hands it a dialog service chosen by platform. Its two handlers resolve shared services from the
 * app container to publish a menu-opening event or return to the root page.
 */
using DryIoc;
using Veltator.Prisanix.ClientV2.Common.Enums;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Mapping;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.UI.Dialogs;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services.Dialogs;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminUsersPage : ContentPage
    {
        private AdminUsersPageViewModel _viewModel;
        public AdminUsersPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();
            // This runs after InitializeComponent so it reads the context the markup assigned; any
            // other type makes this cast throw.
            _viewModel = (AdminUsersPageViewModel)BindingContext;
            // This needs the field set above, since it writes into the view model.
            configureDrawerService();
        }

        private void configureDrawerService()
        {
            var applicationProvider = App.AppContainer.Resolve<IApplicationProvider>();
            var containerProvider = App.AppContainer.Resolve<IContainerProvider>();
            // Non-Android platforms get a new DialogDrawerService, while Android uses the
            // container's registered IDialogService.
            _viewModel._dialogCommonService = Device.RuntimePlatform != Device.Android
                ? new DialogDrawerService(applicationProvider, containerProvider)
                : (IDialogService)App.AppContainer.Resolve<IDialogService>();
        }
        
        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            var ea = App.AppContainer.Resolve<IEventAggregator>();
            // The event carries no payload; this page does not reference whoever handles it.
            ea.GetEvent<MasterDetailPageOpeningEvent>().Publish();
        }

        private void GoBackToRoot(object sender, EventArgs e)
        {
            var navigationService = App.AppContainer.Resolve<INavigationService>();
            // The returned task is not awaited, so this handler returns before navigation
            // finishes.
            navigationService.GoBackToRootAsync();
        }
    }
}
