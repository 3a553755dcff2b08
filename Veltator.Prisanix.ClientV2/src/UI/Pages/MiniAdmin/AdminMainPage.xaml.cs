  /*
   * Admin flyout page that opens its menu when MasterDetailPageOpeningEvent is published and asks
   * for confirmation on a hardware back press; a yes answer sets a flag and invokes
   * EmulateBackPressed, so the next back press passes through.
   */
  using Prism.Events;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Veltator.Prisanix.ClientV2.Events;
using Prism.Behaviors;
using System.Dynamic;
using Prism.Ioc;
using DryIoc;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminMainPage : FlyoutPage
    {

        /// <summary>
        /// Must be assigned before a confirmed exit, or Invoke throws.
        /// </summary>
        public static Action EmulateBackPressed;
        public AdminMainPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            InitializeComponent();

            configureEvents();
        }

        private void configureEvents()
        {
            var eventAggregator = App.AppContainer.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<MasterDetailPageOpeningEvent>().Subscribe(() => IsPresented = true);
        }

        bool _acceptBack = false;
        /// <summary>
        /// Returning true swallows the press while the dialog runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (_acceptBack)
            {
                return false;
            }

            HandleAndPromptForExit();
            return true;
        }

        /// <summary>
        /// async void lets the synchronous back handler return immediately.
        /// </summary>
        async void HandleAndPromptForExit()
        {
            if (await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("Povratak na blagajnu?", "", "Da", "Ne"))
            {
                _acceptBack = true;
                EmulateBackPressed.Invoke();
            }
        }
    }
}
