using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Prism.Mvvm;

namespace Veltator.Prisanix.ClientV2.Pages.Terminal
{
    /// <summary>
    /// One line of the sale cart, and one tile of the item list. The line discount is held as an
    /// amount and a percent that follow each other; amounts are rounded to cents, halves away from
    /// zero, as on the invoice. The invoice line takes Price, Quantity, DiscountPercentRounded as
    /// its Discount, DiscountAmount, and Amount as its TotalAmount.
    /// </summary>
    public class TerminalItem : BindableBase
    {
        private int _id;
        private string _code;
        private string _name;
        private string _barcode;
        private string _imageUri;
        private int _unitOfMeasureID;
        private string _unitOfMeasureName;
        private decimal _quantity;
        private decimal _price;
        private decimal _discountPercent;
        private decimal _discountAmount;
        private decimal _bucketQuantity;
        private bool _isSelected;
        private bool _isFreeEntryMode;
        private bool _isNameChanged;
        private bool _isPriceChanged;
        private bool _isResidenceTaxItem;
        private bool _hasSpecialOffer;
        private bool _isTableNew;
        private bool _isCopiedToTable;
        private bool _showItemImages;
        private bool _invoiceOptionsHaveDiscount;
        private bool _quotationOptionsHaveDiscount;
        private bool _terminalDocumentOptionsHaveDiscount;

        /// <summary>
        /// -1 on an item that the item dialog returns asks for the line to be deleted.
        /// </summary>
        public int ID { get => _id; set => Set(ref _id, value); }
        public string Code { get => _code; set => Set(ref _code, value); }
        public string Name { get => _name; set => Set(ref _name, value); }
        public string Barcode { get => _barcode; set => Set(ref _barcode, value); }

        public string ImageUri
        {
            get => _imageUri;
            set { if (Set(ref _imageUri, value)) OnPropertyChanged(nameof(HasImage)); }
        }

        public bool HasImage => !string.IsNullOrEmpty(ImageUri);
        public int UnitOfMeasureID { get => _unitOfMeasureID; set => Set(ref _unitOfMeasureID, value); }
        public string UnitOfMeasureName { get => _unitOfMeasureName; set => Set(ref _unitOfMeasureName, value); }

        // Quantity and Price come before the discount so that a member-by-member copy (the
        // mappings) sets the discount against the final quantity and price.

        /// <summary>
        /// A new quantity keeps the discount percent; the discount amount follows it.
        /// </summary>
        public decimal Quantity
        {
            get => _quantity;
            set { if (Set(ref _quantity, value)) ApplyDiscountPercent(); }
        }

        /// <summary>
        /// A new price keeps the discount percent; the discount amount follows it.
        /// </summary>
        public decimal Price
        {
            get => _price;
            set { if (Set(ref _price, value)) ApplyDiscountPercent(); }
        }

        /// <summary>
        /// Held within 0..100; the discount amount becomes that share of quantity times price,
        /// rounded to cents.
        /// </summary>
        public decimal DiscountPercent
        {
            get => _discountPercent;
            set { if (Set(ref _discountPercent, Math.Min(100m, Math.Max(0m, value)))) ApplyDiscountPercent(); }
        }

        /// <summary>
        /// The discount of the whole line. It takes the sign of the quantity (a return line takes a
        /// negative one; the other sign gives no discount) and is at most quantity times price. The
        /// percent becomes its share of quantity times price, rounded to two decimals.
        /// </summary>
        public decimal DiscountAmount
        {
            get => _discountAmount;
            set
            {
                var undiscounted = Quantity * Price;
                if ((value < 0) != (undiscounted < 0) || undiscounted == 0)
                    value = 0;
                else if (Math.Abs(value) > Math.Abs(undiscounted))
                    value = undiscounted;
                _discountPercent = value == 0 ? 0 : (100 * value / undiscounted).Round(2);
                _discountAmount = value;
                RaiseAmountsChanged();
            }
        }

        public decimal DiscountPercentRounded => DiscountPercent.Round(2);

        public bool HasDiscount => DiscountAmount != 0;

        /// <summary>
        /// Quantity times price, rounded to cents: the line amount that the receipt prints above
        /// the discount.
        /// </summary>
        public decimal UndiscountedAmount => (Quantity * Price).Round(2);

        /// <summary>
        /// Quantity times price less the discount, rounded to cents.
        /// </summary>
        public decimal Amount => (Quantity * Price - DiscountAmount).Round(2);

        /// <summary>
        /// The unit price less the discount percent, rounded to cents, as a special offer prices
        /// an item.
        /// </summary>
        public decimal DiscountedPrice => (Price * (1 - DiscountPercent / 100)).Round(2);

        /// <summary>
        /// What one unit of this line costs: the amount over the quantity (the price while the
        /// quantity is zero).
        /// </summary>
        public decimal SingleItemPrice => Quantity == 0 ? Price : (Amount / Quantity).Round(2);

        /// <summary>
        /// "2 x 5,00", and "-10%" after it when the line has a discount.
        /// </summary>
        public string Details => $"{Quantity.ToQuantity()} x {Price.ToCurrency()}" + (HasDiscount ? $" -{DiscountPercentRounded.ToPercent()}" : string.Empty);

        /// <summary>
        /// The quantity gathered on the item's tile in multiple-add mode.
        /// </summary>
        public decimal BucketQuantity
        {
            get => _bucketQuantity;
            set { if (Set(ref _bucketQuantity, value)) OnPropertyChanged(nameof(HasBucketQuantity)); }
        }

        public bool HasBucketQuantity => BucketQuantity != 0;

        public bool IsSelected { get => _isSelected; set => Set(ref _isSelected, value); }

        /// <summary>
        /// A line typed in by hand rather than picked from the item list.
        /// </summary>
        public bool IsFreeEntryMode { get => _isFreeEntryMode; set => Set(ref _isFreeEntryMode, value); }
        public bool IsNameChanged { get => _isNameChanged; set => Set(ref _isNameChanged, value); }
        public bool IsPriceChanged { get => _isPriceChanged; set => Set(ref _isPriceChanged, value); }
        public bool IsResidenceTaxItem { get => _isResidenceTaxItem; set => Set(ref _isResidenceTaxItem, value); }
        public bool HasSpecialOffer { get => _hasSpecialOffer; set => Set(ref _hasSpecialOffer, value); }
        public int? SpecialOfferID { get; set; }

        /// <summary>
        /// A line added to a table's cart since the table was last saved.
        /// </summary>
        public bool IsTableNew { get => _isTableNew; set => Set(ref _isTableNew, value); }
        public bool IsCopiedToTable { get => _isCopiedToTable; set => Set(ref _isCopiedToTable, value); }
        public bool ShowItemImages { get => _showItemImages; set => Set(ref _showItemImages, value); }
        public bool InvoiceOptionsHaveDiscount { get => _invoiceOptionsHaveDiscount; set => Set(ref _invoiceOptionsHaveDiscount, value); }
        public bool QuotationOptionsHaveDiscount { get => _quotationOptionsHaveDiscount; set => Set(ref _quotationOptionsHaveDiscount, value); }
        public bool TerminalDocumentOptionsHaveDiscount { get => _terminalDocumentOptionsHaveDiscount; set => Set(ref _terminalDocumentOptionsHaveDiscount, value); }

        private void ApplyDiscountPercent()
        {
            _discountAmount = (_discountPercent * Quantity * Price / 100).Round(2);
            RaiseAmountsChanged();
        }

        private void RaiseAmountsChanged()
        {
            foreach (var name in new[] { nameof(DiscountPercent), nameof(DiscountPercentRounded), nameof(DiscountAmount), nameof(HasDiscount), nameof(UndiscountedAmount), nameof(Amount), nameof(DiscountedPrice), nameof(SingleItemPrice), nameof(Details) })
                OnPropertyChanged(name);
        }

        private bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
