/*
 * Base view models for Prism dialogs: raising RequestClose ends the dialog, and its parameters are
 * what the caller receives. DialogViewModelBase reads the opening Parameter, lets the dialog edit
 * it and returns it on close. Its validator variant adds an awaitable Validate.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using FluentValidation;
using Prism.Commands;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;

namespace Veltator.Prisanix.ClientV2.UI
{
    /// <summary>
    /// Base of the dialog view models. Closing hands the caller the dialog's result under
    /// NavigationExtensions.ParameterKey; cancelling (Esc where CancelOnEscKey is set) hands it none.
    /// </summary>
    public abstract class DialogViewModelCommon : ViewModelCommon, IDialogAware
    {
        private DelegateCommand _closeDialogCommand;

        public event Action<IDialogParameters> RequestClose;

        public bool CancelOnEscKey { get; set; }

        /// <summary>
        /// CanCloseDialog reports this flag, so clearing it keeps the dialog open when closing is
        /// requested.
        /// </summary>
        public bool IsCloseDialogAllowed { get; set; } = true;

        public DelegateCommand CloseDialogCommand => _closeDialogCommand ?? (_closeDialogCommand = new DelegateCommand(CloseDialog));

        public virtual bool CanCloseDialog() => IsCloseDialogAllowed;

        public virtual void OnDialogOpened(IDialogParameters parameters)
        {
        }

        public virtual void OnDialogClosed() => IsActive = false;

        public virtual void CloseDialog() => RequestClose?.Invoke(new DialogParameters());

        /// <summary>
        /// Not virtual, unlike CloseDialog, so subclasses that return their Parameter on close
        /// still cancel with empty parameters.
        /// </summary>
        public void CancelDialog() => RequestClose?.Invoke(new DialogParameters());

        protected void CloseDialog(object result) => RequestClose?.Invoke(new DialogParameters { { NavigationExtensions.ParameterKey, result } });

        /// <summary>
        /// The lambda body must be a member access such as () =&gt; Name, or the cast throws; only
        /// the member's name is raised.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> property) => RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);

        protected override void OnKeyDown(VirtualKey key)
        {
            base.OnKeyDown(key);
            if (key == VirtualKey.Escape && CancelOnEscKey)
                CancelDialog();
        }
    }

    /// <summary>
    /// A dialog that edits the Parameter it is opened with; CloseDialog() returns it.
    /// </summary>
    public abstract class DialogViewModelBase<TParam> : DialogViewModelCommon
    {
        private TParam _parameter;

        public TParam Parameter
        {
            get => _parameter;
            set { _parameter = value; OnPropertyChanged(); }
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            // Without the key, Parameter is not assigned and keeps its previous value, which is
            // its default on first open.
            if (parameters.ContainsKey(NavigationExtensions.ParameterKey))
                Parameter = parameters.GetValue<TParam>(NavigationExtensions.ParameterKey);
        }

        public override void CloseDialog() => CloseDialog(Parameter);

        public void CloseDialog(TParam result) => base.CloseDialog(result);
    }

    public abstract class DialogViewModelBase<TParam, TValidator> : DialogViewModelBase<TParam> where TValidator : IValidator, new()
    {
        /// <summary>
        /// A new TValidator is made on each call, and the inherited result is wrapped in a finished
        /// task so callers can await it.
        /// </summary>
        public Task<bool> Validate() => Task.FromResult(Validate(new TValidator()));
    }
}
