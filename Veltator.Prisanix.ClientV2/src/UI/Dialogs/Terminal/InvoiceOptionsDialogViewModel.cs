using FluentValidation;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Validation;
using Prism.Commands;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    /// <summary>
    /// Edits the options of the invoice being made: R1/R2, payment method and card, the buyer (one
    /// of the local customers, or typed as a new one), the whole-bill discount, tags, payment due
    /// and delivery dates, comment, and crypto payment where the company has PayCek. Closing hands
    /// back the edited options.
    /// </summary>
    public class InvoiceOptionsDialogViewModel : DialogViewModelBase<InvoiceOptions, InvoiceOptionsDialogViewModelValidator>
    {
        DelegateCommand _saveAndCloseDialogCommand;
        public DelegateCommand SaveAndCloseDialogCommand => _saveAndCloseDialogCommand ?? (_saveAndCloseDialogCommand = new DelegateCommand(ExecuteSaveAndCloseDialogCommand, () => !SaveAndCloseDialogCommand.IsActive));

        DelegateCommand<Customer> _selectCustomerCommand;
        public DelegateCommand<Customer> SelectCustomerCommand => _selectCustomerCommand ?? (_selectCustomerCommand = new DelegateCommand<Customer>(ExecuteSelectCustomerCommand));

        DelegateCommand<Tag> _addTagCommand;
        public DelegateCommand<Tag> AddTagCommand => _addTagCommand ?? (_addTagCommand = new DelegateCommand<Tag>(ExecuteAddTagCommand));

        DelegateCommand<Tag> _removeTagCommand;
        public DelegateCommand<Tag> RemoveTagCommand => _removeTagCommand ?? (_removeTagCommand = new DelegateCommand<Tag>(tag => SelectedTags.Remove(tag)));

        /// <summary>
        /// R1 and R2 are the types that the receipt prints as such (InvoicePos).
        /// </summary>
        public List<EnumKeyValue> InvoiceTypes { get; } = new[] { InvoiceType.Standard, InvoiceType.Proforma, InvoiceType.Advance }.Select(x => x.ToEnumKeyValue()).ToList();

        public ReadOnlyCollection<EnumKeyValue> PaymentMethods { get; } = EnumHelpers.GetReadOnlyCollection<PaymentMethod>();

        public List<CreditCard> CreditCards { get; }

        /// <summary>
        /// The local customers in natural order of their names, for the buyer's auto-suggest.
        /// </summary>
        public List<Customer> Customers { get; }

        public List<Tag> Tags { get; }

        public ObservableCollection<Tag> SelectedTags { get; private set; }

        public bool IsPayCekEnabled => _settings.Company?.IsPayCekEnabled == true;

        /// <summary>
        /// The company settings ask for the buyer's data on R1 and R2 invoices.
        /// </summary>
        public bool IsBuyerInfoRequired => _settings.CompanySettings?.RequireR1R2BuyerInfo == true && Parameter?.InvoiceType != InvoiceType.Standard;

        public EnumKeyValue SelectedInvoiceType
        {
            get => InvoiceTypes.FirstOrDefault(x => x.ID == (int)(Parameter?.InvoiceType ?? InvoiceType.Standard));
            set
            {
                if (value == null || Parameter == null) return;
                Parameter.InvoiceType = (InvoiceType)value.ID;
                OnPropertyChanged(nameof(SelectedInvoiceType));
            }
        }

        /// <summary>
        /// A card is kept only with card payment.
        /// </summary>
        public EnumKeyValue SelectedPaymentMethod
        {
            get => Parameter?.PaymentMethod.ToEnumKeyValue();
            set
            {
                if (value == null || Parameter == null) return;
                Parameter.PaymentMethod = (PaymentMethod)value.ID;
                if (!IsCardPayment)
                {
                    Parameter.CreditCardID = null;
                    Parameter.CreditCardString = null;
                }
                OnPropertyChanged(nameof(SelectedPaymentMethod));
                OnPropertyChanged(nameof(IsCardPayment));
            }
        }

        public bool IsCardPayment => Parameter?.PaymentMethod == PaymentMethod.Card;

        public CreditCard SelectedCreditCard
        {
            get => CreditCards.FirstOrDefault(x => x.ID == Parameter?.CreditCardID);
            set
            {
                if (value == null || Parameter == null) return;
                Parameter.CreditCardID = value.ID;
                Parameter.CreditCardString = value.Name;
                OnPropertyChanged(nameof(SelectedCreditCard));
            }
        }

        /// <summary>
        /// The buyer's name as typed: a name that isn't the picked customer's starts a new buyer,
        /// and no name means no buyer.
        /// </summary>
        public string CustomerName
        {
            get => Parameter?.Customer?.Name;
            set
            {
                if (Parameter == null || string.Equals(CustomerName, value, StringComparison.Ordinal)) return;
                if (string.IsNullOrWhiteSpace(value))
                    Parameter.Customer = null;
                else if (Parameter.Customer == null || Parameter.Customer.LocalID != null)
                    Parameter.Customer = new Customer { CompanyID = _settings.Company.ID, Name = value };
                else
                    Parameter.Customer.Name = value;
                OnPropertyChanged(nameof(CustomerName));
            }
        }

        string _tagSearchText;
        public string TagSearchText
        {
            get => _tagSearchText;
            set
            {
                if (string.Equals(_tagSearchText, value, StringComparison.Ordinal)) return;
                _tagSearchText = value;
                OnPropertyChanged(nameof(TagSearchText));
            }
        }

        public bool HasPaymentDueDate
        {
            get => Parameter?.PaymentDueDate != null;
            set
            {
                if (Parameter == null) return;
                Parameter.PaymentDueDate = value ? DateTimeOffsetExtensions.CurrentCroatianTime().Date : (DateTime?)null;
                OnPropertyChanged(nameof(HasPaymentDueDate));
            }
        }

        public bool HasDeliveryDate
        {
            get => Parameter?.DeliveryDate != null;
            set
            {
                if (Parameter == null) return;
                Parameter.DeliveryDate = value ? DateTimeOffsetExtensions.CurrentCroatianTime().Date : (DateTime?)null;
                OnPropertyChanged(nameof(HasDeliveryDate));
            }
        }

        public bool IsCryptoPayment
        {
            get => Parameter?.CryptoCurrency == CryptoCurrency.PayCek;
            set
            {
                if (Parameter == null) return;
                Parameter.CryptoCurrency = value ? CryptoCurrency.PayCek : CryptoCurrency.None;
                OnPropertyChanged(nameof(IsCryptoPayment));
            }
        }

        public InvoiceOptionsDialogViewModel()
        {
            CancelOnEscKey = true;
            SubmitOnEndKey = true;
            SubmitDelegateCommand = SaveAndCloseDialogCommand;

            var connection = _databaseConfig.ConnectionWithLock;
            CreditCards = connection.Table<CreditCard>().ToList();
            using (var comparer = new CustomerNaturalSortComparer())
                Customers = connection.Table<Customer>().ToList().OrderBy(x => x, comparer).ToList();
            Tags = connection.Table<Tag>().Where(x => !x.IsDeleted).ToList();
        }

        /// <summary>
        /// Every binding reads the options it was opened with.
        /// </summary>
        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
            SelectedTags = new ObservableCollection<Tag>(Parameter.Tags);
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Customers are equal when they show the same, so the typed buyer is cleared first, or one
        /// of the same name would stay.
        /// </summary>
        void ExecuteSelectCustomerCommand(Customer customer)
        {
            Parameter.Customer = null;
            Parameter.Customer = customer;
            OnPropertyChanged(nameof(CustomerName));
        }

        void ExecuteAddTagCommand(Tag tag)
        {
            if (!SelectedTags.Any(x => x.ID == tag.ID))
                SelectedTags.Add(tag);
            TagSearchText = "";
        }

        /// <summary>
        /// A new buyer is stored as not sent to the server, so the next sync uploads it.
        /// </summary>
        async void ExecuteSaveAndCloseDialogCommand()
        {
            if (SaveAndCloseDialogCommand.IsActive) return;
            SaveAndCloseDialogCommand.IsActive = true;
            SaveAndCloseDialogCommand.RaiseCanExecuteChanged();

            try
            {
                if (!await Validate())
                    return;

                if (Parameter.Customer != null && Parameter.Customer.LocalID == null)
                    _databaseConfig.ConnectionWithLock.Insert(Parameter.Customer);
                Parameter.Tags = SelectedTags.ToList();
                if (Parameter.DiscountPercent > 0)
                    Parameter.DiscountWasIncreasedFromZero = true;
                CloseDialog(Parameter);
            }
            finally
            {
                SaveAndCloseDialogCommand.IsActive = false;
                SaveAndCloseDialogCommand.RaiseCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// A buyer's OIB, when given, must be valid. With RequireR1R2BuyerInfo in the company settings,
    /// an R1 or R2 invoice needs a buyer with OIB, address, post code and city.
    /// </summary>
    public class InvoiceOptionsDialogViewModelValidator : AbstractValidator<InvoiceOptionsDialogViewModel>
    {
        public InvoiceOptionsDialogViewModelValidator()
        {
            When(x => x.IsBuyerInfoRequired, () =>
            {
                RuleFor(x => x.Parameter.Customer).NotNull().WithMessage("Molimo unesite kupca za R1/R2 račun!");
            });
            When(x => x.Parameter.Customer != null, () =>
            {
                RuleFor(x => x.Parameter.Customer.OIB).Must(x => string.IsNullOrWhiteSpace(x) || OibValidator.IsValid(x)).WithMessage("OIB nije valjan!");
                When(x => x.IsBuyerInfoRequired, () =>
                {
                    RuleFor(x => x.Parameter.Customer.OIB).NotEmpty().WithMessage("Molimo unesite OIB kupca!");
                    RuleFor(x => x.Parameter.Customer.Address).NotEmpty().WithMessage("Molimo unesite adresu kupca!");
                    RuleFor(x => x.Parameter.Customer.ZipCode).NotEmpty().WithMessage("Molimo unesite poštanski broj kupca!");
                    RuleFor(x => x.Parameter.Customer.City).NotEmpty().WithMessage("Molimo unesite mjesto kupca!");
                });
            });
        }
    }
}
