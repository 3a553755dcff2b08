/*
 * A Prism dialog view that hands the open, close and can-close calls to the view model taken from
 * its binding context, and focuses the password field when a PerformFocusEvent with id 0 is
 * published. The subscription is made at construction and released on close.
 */
using Veltator.Prisanix.ClientV2.Events;
using Prism.Events;
using Prism.Services.Dialogs;
using System;
using System.CodeDom.Compiler;
using DryIoc;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("UI\\Dialogs\\MiniAdmin\\AdminCertificateDialog.xaml")]
    public partial class AdminCertificateDialog : AbsoluteLayout, IDialogAware
    {
        SubscriptionToken _performFocusToken;
        AdminCertificateDialogViewModel _viewModel;

        public AdminCertificateDialog()
        {
            InitializeComponent();

            var ea = App.AppContainer.Resolve<IEventAggregator>();
            var eFocus = ea.GetEvent<PerformFocusEvent>();
            _performFocusToken = eFocus.Subscribe(PerformFocus);
            // The cast expects InitializeComponent to have set the binding context to this
            // view-model type; every forwarding member below relies on it.
            _viewModel = (AdminCertificateDialogViewModel)BindingContext;
        }

        void PerformFocus(int id)
        {
            // Only id 0 is handled; any other id is ignored.
            switch (id)
            {
                case 0:
                    cePassword.Focus();
                    break;
            }
        }

        public event Action<IDialogParameters> RequestClose
        {
            // Handlers attach straight to the view model, which raises the close request itself.
            add { _viewModel.RequestClose += value; }
            remove { _viewModel.RequestClose -= value; }
        }

        public bool CanCloseDialog()
        {
            return _viewModel.CanCloseDialog();
        }

        public void OnDialogClosed()
        {
            _viewModel.OnDialogClosed();
            var ea = App.AppContainer.Resolve<IEventAggregator>();
            var eFocus = ea.GetEvent<PerformFocusEvent>();
            // Stops PerformFocus from firing after the dialog closes.
            eFocus.Unsubscribe(_performFocusToken);
            _performFocusToken?.Dispose();
            _performFocusToken = null;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            _viewModel.OnDialogOpened(parameters);
        }
    }
}
