/*
 * Opens this flyout page's menu pane whenever a MasterDetailPageOpeningEvent is published through
 * the event aggregator from App.AppContainer; the page also hides its navigation bar and back
 * button.
 */
using DryIoc;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Prism;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    public partial class ReportsMainPage : FlyoutPage
    {
        public ReportsMainPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();

            configureEvents();
        }

        private void configureEvents()
        {
            var resolver = App.AppContainer.Resolve<IEventAggregator>();

            resolver.GetEvent<MasterDetailPageOpeningEvent>().Subscribe(() =>
            {
                // Only ever sets the pane to shown; nothing in this page closes it again.
                IsPresented = true;
            });

        }

    }
}
