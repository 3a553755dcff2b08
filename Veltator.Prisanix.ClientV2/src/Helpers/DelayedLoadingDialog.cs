/*
 * Wraps a loading dialog so it appears only if the work outlasts a delay. Showing starts a
 * background task that waits up to delayMs on a reset event; Dispose or Hide sets that event, so a
 * task still waiting returns without showing anything, and then disposes the dialog and the event.
 * Title and PercentComplete pass straight through to the wrapped dialog.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public sealed class DelayedLoadingDialog : IProgressDialog
    {
        private ManualResetEventSlim _mreFinished;
        private IProgressDialog _dialog;
        private int _delayMs;
        private volatile bool _isDisposing;
        private bool _isDialogShown;
        
        public string Title
        {
            get => _dialog.Title; 
            set => _dialog.Title = value;
        }

        public int PercentComplete
        {
            get => _dialog.PercentComplete; 
            set => _dialog.PercentComplete = value;
        }

        public bool IsShowing => _dialog?.IsShowing ?? false;

        internal DelayedLoadingDialog(string title, int delayMs, bool show = true)
        {
            _isDisposing = false;
            _mreFinished = new ManualResetEventSlim(false);
            _dialog = UserDialogs.Instance.Loading(title);
            _delayMs = delayMs;

            _isDialogShown = false;
            if (show)
                showDialog();
        }

        public void Show()
        {
            showDialog();
        }

        private void showDialog()
        {
            if (_isDialogShown) return;
            
            Task.Run(() =>
            {
                try
                {
                    // Wait returns true when the event is set before the delay ends, meaning the
                    // work finished and no dialog is needed.
                    if (_mreFinished.Wait(_delayMs)) return;
                    Device.InvokeOnMainThreadAsync(() =>
                    {
                        // Checked again on the main thread because Dispose may run between the
                        // timeout and this callback.
                        if (!_mreFinished.IsSet) _dialog.Show();
                    });
                }
                catch (ObjectDisposedException)
                {
                    //Exiting the race condition normally
                }
            });
        }

        public void Dispose()
        {
            if (_isDisposing) return;
            _isDisposing = true;

            try
            {
                // The event is set first so any waiting task wakes before the event itself is
                // disposed.
                _mreFinished.Set();
                _dialog.Dispose();
                _mreFinished.Dispose();
            }
            finally
            {
                _isDisposing = false;
            }
        }

        public void Hide()
        {
            // Hiding disposes the wrapper, so a later Show ends in the caught
            // ObjectDisposedException and shows nothing.
            Dispose();
        }
    }
}
