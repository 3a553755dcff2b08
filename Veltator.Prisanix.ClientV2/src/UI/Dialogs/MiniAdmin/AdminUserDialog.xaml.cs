/*
 * Shows an admin user dialog that hands every IDialogAware call to its view model, taken from the
 * XAML BindingContext. It also moves keyboard focus when a PerformFocusEvent arrives through the
 * event aggregator. The constructor subscribes to that event and OnDialogClosed unsubscribes, so
 * closing the dialog stops focus requests.
 */
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using System;
using System.Linq;
using DryIoc;
using Prism.Events;
using Prism.Services.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminUserDialog : AbsoluteLayout, IDialogAware
    {
        #region PrivateFiels
        /// <summary>
        /// Kept so OnDialogClosed can unsubscribe; it is null once the dialog has closed.
        /// </summary>
        private SubscriptionToken _performFocusToken;
        private AdminUserDialogViewModel _viewModel;

        #endregion

        #region Constructor
        public AdminUserDialog()
        {
            InitializeComponent();

            var eventAggregator = App.AppContainer.Resolve<IEventAggregator>();

            var performFocusEvent = eventAggregator.GetEvent<PerformFocusEvent>();
            _performFocusToken = performFocusEvent.Subscribe(PerformFocus);

            // Relies on InitializeComponent having set the BindingContext; the cast throws if it
            // holds any other type.
            _viewModel = (AdminUserDialogViewModel)BindingContext;

            if (Device.RuntimePlatform == Device.UWP)
                PropertyChanged += ItemDialog_PropertyChanged;
        }
        #endregion

        #region Events

        private void ItemDialog_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Runs on the first Width change and then detaches itself, so the user name field is
            // focused only once, after layout.
            if (Device.RuntimePlatform == Device.UWP && e.PropertyName == "Width")
            {
                ceUserName.Focus();
                PropertyChanged -= ItemDialog_PropertyChanged;
            }
        }


        /// <summary>
        /// Ids 0 to 2 pick fixed controls. Any other id is matched against the ID of each location
        /// row, so id 7 focuses the checkbox of the row whose ID is 7; if no row matches, nothing
        /// gets focus.
        /// </summary>
        private void PerformFocus(int id)
        {
            switch (id)
            {
                case 0:
                    ceUserName.Focus();
                    break;
                case 1:
                    chkIsActive.Focus();
                    break;
                case 2:
                    chkIsAdmin.Focus();
                    break;
                default:
                    var collectionView = this.FindByName<CollectionView>("ccvSelectedLocations");

                    var listOfChildrenCollectionView = collectionView.LogicalChildren.ToList();

                    foreach (var childInCollectionView in listOfChildrenCollectionView)
                    {
                        // First() throws if a row holds no CheckBox.
                        var checkBox = childInCollectionView.GetChildren<CheckBox>().First();
                        var checkBoxBindingContext = checkBox.BindingContext as UserLocationSelectionModel;

                        if (checkBoxBindingContext.ID == id)
                        {
                            checkBox.Focus();
                            break;
                        }
                    }
                    break;
            }
        }

        #endregion

        #region Interface Implementations

        /// <summary>
        /// Forwards handler registration to the view model, so the view model raises the close
        /// request itself.
        /// </summary>
        public event Action<IDialogParameters> RequestClose
        {
            add => _viewModel.RequestClose += value;
            remove => _viewModel.RequestClose -= value;
        }
        public bool CanCloseDialog() => _viewModel.CanCloseDialog();

        public void OnDialogClosed()
        {
            _viewModel.OnDialogClosed();
            var eventAggregator = App.AppContainer.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<PerformFocusEvent>().Unsubscribe(_performFocusToken);
            // The null-conditional skips disposal when the token is already null.
            _performFocusToken?.Dispose();
            _performFocusToken = null;
        }

        public void OnDialogOpened(IDialogParameters parameters) => _viewModel.OnDialogOpened(parameters);
        #endregion
    }
}
