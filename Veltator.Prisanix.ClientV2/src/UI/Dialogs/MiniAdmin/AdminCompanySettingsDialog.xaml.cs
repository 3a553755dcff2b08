/*
 * Hosts a dialog view that hands its Prism dialog lifecycle to the view model held in its
 * BindingContext, and moves keyboard focus when a PerformFocusEvent arrives. The constructor
 * subscribes to that event through the app container's event aggregator and keeps the token, which
 * OnDialogClosed uses to unsubscribe, so a closed dialog stops reacting to focus requests.
 */
using System;
using Prism.Events;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminCompanySettingsDialog : AbsoluteLayout, IDialogAware
    {
        #region Attributes

        private SubscriptionToken _performFocusToken;
        private AdminCompanySettingsDialogViewModel _viewModel;

        #endregion

        #region Constructors

        public AdminCompanySettingsDialog()
        {
            InitializeComponent();
            
            IEventAggregator eventAggregator = DryIoc.Resolver.Resolve<IEventAggregator>(App.AppContainer);
            PerformFocusEvent performFocusEvent = eventAggregator.GetEvent<PerformFocusEvent>();
            // The token is kept so OnDialogClosed can remove exactly this subscription.
            _performFocusToken = performFocusEvent.Subscribe(PerformFocus);

            // Read after InitializeComponent; the cast throws if BindingContext is another type.
            _viewModel = (AdminCompanySettingsDialogViewModel)BindingContext;
        }

        #endregion

        #region Methods

        void PerformFocus(int id)
        {
            // Ids 0 to 3 select the four checkboxes in order, for example 2 focuses the
            // footer-anchor box; any other id does nothing.
            switch (id)
            {
                case 0:
                    chkResidenceTaxModule.Focus();
                    break;
                case 1:
                    chkRequireR1R2BuyerInfo.Focus();
                    break;
                case 2:
                    chkAnchorInvoiceFooterAtBottom.Focus();
                    break;
                case 3:
                    chkIsSubscriptionInvoiceSentByEmail.Focus();
                    break;
                default: 
                    break;
            }
        }

        #endregion

        #region IDialogAware interface support

        /// <summary>
        /// Handlers attach straight to the view model's event, so the view model decides when the
        /// dialog closes.
        /// </summary>
        public event Action<IDialogParameters> RequestClose
        {
            add => ((IDialogAware)_viewModel).RequestClose += value;
            remove => ((IDialogAware)_viewModel).RequestClose -= value;
        }

        public bool CanCloseDialog()
        {
            return ((IDialogAware)_viewModel).CanCloseDialog();
        }

        public void OnDialogClosed()
        {
            ((IDialogAware)_viewModel).OnDialogClosed();

            IEventAggregator eventAggregator = DryIoc.Resolver.Resolve<IEventAggregator>(App.AppContainer);
            eventAggregator.GetEvent<PerformFocusEvent>().Unsubscribe(_performFocusToken);
            // The null-conditional and reset let a repeated close pass without disposing the token
            // twice.
            _performFocusToken?.Dispose();
            _performFocusToken = null;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            ((IDialogAware)_viewModel).OnDialogOpened(parameters);
        }


        #endregion
    }
}
