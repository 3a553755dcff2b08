/*
 * Base for page and dialog view models: services are resolved from Prism's container on each
 * access instead of being kept in fields. Setting IsActive subscribes OnKeyDown to
 * WindowsKeyDownEvent, and clearing it unsubscribes with the stored token. Validate and
 * ClearValidationErrorsCommand always replace the ValidationErrors dictionary rather than change
 * it in place, which is what makes bindings see the new errors. PrintOrPreview resolves the print
 * service and then, depending on the printer settings, either shows a preview dialog or prints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using FluentValidation;
using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal;

namespace Veltator.Prisanix.ClientV2.UI
{
    /// <summary>
    /// What the page and dialog view models share: the application's services, the keys that
    /// submit (Enter, End), validation results keyed by property path with '_' for '.', and
    /// printing or previewing a document.
    /// Only an active view model hears the keys, so a dialog takes them from the page below it.
    /// </summary>
    public abstract class ViewModelCommon : BindableBase, IActiveAware
    {
        private bool _isActive;
        private SubscriptionToken _keyDownToken;
        private Dictionary<string, string> _validationErrors = new Dictionary<string, string>();
        private DelegateCommand<string> _clearValidationErrorsCommand;

        /// <summary>
        /// A fresh Resolve on every read; whether it yields the same object each time depends on
        /// how the type is registered.
        /// </summary>
        protected IEventAggregator _eventAggregator => ContainerLocator.Container.Resolve<IEventAggregator>();
        protected ISettings _settings => ContainerLocator.Container.Resolve<ISettings>();
        protected IApplicationManager _applicationManager => ContainerLocator.Container.Resolve<IApplicationManager>();
        protected IDatabaseConfig _databaseConfig => ContainerLocator.Container.Resolve<IDatabaseConfig>();
        protected IPosClient _posClient => ContainerLocator.Container.Resolve<IPosClient>();
        protected IMapper _mapper => ContainerLocator.Container.Resolve<IMapper>();

        public bool SubmitOnEnterKey { get; set; }
        public bool SubmitOnEndKey { get; set; }
        public DelegateCommand SubmitDelegateCommand { get; set; }

        public bool IsActive
        {
            get => _isActive;
            set
            {
                // Without this guard a repeated true would subscribe OnKeyDown twice, and an
                // initial false would unsubscribe with a token that was never issued.
                if (_isActive == value) return;
                _isActive = value;
                var keyDownEvent = _eventAggregator.GetEvent<WindowsKeyDownEvent>();
                if (value)
                    _keyDownToken = keyDownEvent.Subscribe(OnKeyDown);
                else
                    keyDownEvent.Unsubscribe(_keyDownToken);
            }
        }

        public Dictionary<string, string> ValidationErrors
        {
            get => _validationErrors;
            private set { _validationErrors = value; OnPropertyChanged(); }
        }

        public DelegateCommand<string> ClearValidationErrorsCommand => _clearValidationErrorsCommand ?? (_clearValidationErrorsCommand = new DelegateCommand<string>(key =>
        {
            if (ValidationErrors.ContainsKey(key))
                ValidationErrors = ValidationErrors.Where(x => x.Key != key).ToDictionary(x => x.Key, x => x.Value);
        }));

        protected virtual void OnKeyDown(VirtualKey key)
        {
            if ((key == VirtualKey.Enter && SubmitOnEnterKey) || (key == VirtualKey.End && SubmitOnEndKey))
            {
                // A null command, or one that cannot execute, leaves the key without effect.
                if (SubmitDelegateCommand?.CanExecute() == true)
                    SubmitDelegateCommand.Execute();
            }
        }

        protected bool Validate(IValidator validator)
        {
            var result = validator.Validate(new ValidationContext<object>(this));
            // Grouping keeps only the first message for each property, and '.' becomes '_', so a
            // failure on Customer.Name is stored under Customer_Name.
            ValidationErrors = result.Errors
                .GroupBy(x => x.PropertyName.Replace('.', '_'))
                .ToDictionary(x => x.Key, x => x.First().ErrorMessage);
            return result.IsValid;
        }

        public void ClearErrors() => ValidationErrors = new Dictionary<string, string>();

        /// <summary>
        /// The preview (InvoiceViewerPdfDialog) when the print settings ask for it and it is
        /// allowed, else the print on the default printer.
        /// </summary>
        protected async Task PrintOrPreview(IPrintable printable, bool allowPreview = true)
        {
            var printService = ContainerLocator.Container.Resolve<IPrintService>();
            // Null PrinterSettings count as no preview.
            if (allowPreview && _applicationManager.PrinterSettings?.PrintPreview == true)
                await ContainerLocator.Container.Resolve<IDialogService>().ShowDialogAsync<InvoiceViewerPdfDialog, IPrintable>(this, printable, true, 700);
            else if (printService.GetDefaultPrinterAndSettings(out var printer, out var printerSetting))
                await printService.Print(printable, printer, printerSetting);
        }
    }
}
