/*
 * Handles completion of the dialog's number entry: the view model checks the input, and if the
 * value ends up empty with ClearOnValidationFail set, focus returns to the active entry after a
 * delay.
 */
using System;
namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public partial class NumberInputAndroidDialog
    {
        NumberInputAndroidDialogViewModel _viewModel;
        
        /// <summary>
        /// Password parameters use entryPassword; all others use entryCurrency.
        /// </summary>
        Xamarin.Forms.Entry ActiveEntry
        {
            get
            {
                if (!_viewModel.Parameter.IsPassword)
                    return entryCurrency;
                else
                    return entryPassword;
            }
        }

        public NumberInputAndroidDialog()
        {
            InitializeComponent();
            // The cast must follow InitializeComponent, which sets the binding context.
            _viewModel = (NumberInputAndroidDialogViewModel)BindingContext;
            PropertyChanged += NumberInputAndroidDialog_PropertyChanged;
        }

        async void NumberInputAndroidDialog_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        void entry_Completed(object sender, EventArgs e)
        {
            _viewModel.CheckInputCommand.Execute();
            if (string.IsNullOrEmpty(_viewModel.Parameter.StringValue) && !_viewModel.Parameter.Value.HasValue &&
                _viewModel.Parameter.ClearOnValidationFail)
                focusActiveEntry();
        }
        async void focusActiveEntry()
        {
            // Runs unawaited as async void, so entry_Completed returns before focus moves.
            await System.Threading.Tasks.Task.Delay(400);
            ActiveEntry.Focus();
        }
    }
}
