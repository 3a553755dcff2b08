/*
 * Extends TerminalDocumentOptions with invoice-specific choices, each backed by a private field.
 * Every setter returns early when the value is unchanged; only otherwise does it store the value
 * and call OnPropertyChanged, so bound views refresh on real changes alone.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class InvoiceOptions : TerminalDocumentOptions
    {
        private InvoiceType _invoiceType;
        private DateTime? _paymentDueDate;
        private DateTime? _deliveryDate;
        private CryptoCurrency _cryptoCurrency;
        private bool _isReverseCharge;
        private bool _itemsHavePnp;
        /// <summary>
        /// Starts as an empty list, so Tags stays non-null until a caller assigns null.
        /// </summary>
        private List<Tag> _tags = new List<Tag>();

        public InvoiceType InvoiceType
        {
            get => _invoiceType;
            set { if (_invoiceType == value) return; _invoiceType = value; OnPropertyChanged(); }
        }

        public DateTime? PaymentDueDate
        {
            get => _paymentDueDate;
            set { if (_paymentDueDate == value) return; _paymentDueDate = value; OnPropertyChanged(); }
        }

        public DateTime? DeliveryDate
        {
            get => _deliveryDate;
            set { if (_deliveryDate == value) return; _deliveryDate = value; OnPropertyChanged(); }
        }

        public CryptoCurrency CryptoCurrency
        {
            get => _cryptoCurrency;
            set { if (_cryptoCurrency == value) return; _cryptoCurrency = value; OnPropertyChanged(); }
        }

        public bool IsReverseCharge
        {
            get => _isReverseCharge;
            set { if (_isReverseCharge == value) return; _isReverseCharge = value; OnPropertyChanged(); }
        }

        public bool ItemsHavePnp
        {
            get => _itemsHavePnp;
            set { if (_itemsHavePnp == value) return; _itemsHavePnp = value; OnPropertyChanged(); }
        }

        public List<Tag> Tags
        {
            get => _tags;
            // Equals on lists compares references, so assigning a different list with equal
            // contents still notifies, while adding to or removing from the current list raises
            // nothing.
            set { if (Equals(Tags, value)) return; _tags = value; OnPropertyChanged(); }
        }
    }
}
