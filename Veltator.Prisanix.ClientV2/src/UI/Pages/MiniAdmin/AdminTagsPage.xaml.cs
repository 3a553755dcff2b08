/*
 * Builds a page without navigation bar or back button, takes its view model from the binding
 * context, and gives it a dialog service chosen by platform.
 */
using DryIoc;
using Veltator.Prisanix.ClientV2.UI.Dialogs;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminTagsPage : ContentPage
    {
        private AdminTagsPageViewModel _viewModel;

        public AdminTagsPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            InitializeComponent();
            // Must follow InitializeComponent, which loads the binding context; a binding context
            // of another type throws InvalidCastException here.
            _viewModel = (AdminTagsPageViewModel)BindingContext;

            // Needs _viewModel set, since the service is assigned onto it.
            configureDrawerService();
        }

        private void configureDrawerService()
        {
            var app = App.AppContainer.Resolve<Prism.Common.IApplicationProvider>();
            var provider = App.AppContainer.Resolve<Prism.Ioc.IContainerProvider>();
            // Android uses the container's IDialogService; every other platform gets a new
            // DialogDrawerService.
            _viewModel._dialogCommonService = Device.RuntimePlatform == Device.Android ? App.AppContainer.Resolve<Prism.Services.Dialogs.IDialogService>() : new DialogDrawerService(app, provider);
        }
    }
}
