// Stand-in for Prism.Forms' Prism.Services.Dialogs contracts. The application's own service
// (DialogDrawerService) implements IDialogService and hosts the dialogs.
using System;
using Prism.Common;

namespace Prism.Services.Dialogs
{
    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    /// <summary>
    /// Implemented by a dialog view or its view model; raising RequestClose asks the host to
    /// close the dialog.
    /// </summary>
    public interface IDialogAware
    {
        event Action<IDialogParameters> RequestClose;

        bool CanCloseDialog();

        void OnDialogClosed();

        void OnDialogOpened(IDialogParameters parameters);
    }

    public interface IDialogParameters : IParameters
    {
    }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
        public DialogParameters()
        {
        }

        public DialogParameters(string query) : base(query)
        {
        }
    }

    public interface IDialogResult
    {
        Exception Exception { get; }

        IDialogParameters Parameters { get; }
    }

    public class DialogException : Exception
    {
        public DialogException(string message) : base(message)
        {
        }
    }
}
