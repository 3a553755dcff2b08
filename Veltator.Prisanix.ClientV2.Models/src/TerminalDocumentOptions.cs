/*
 * Holds the document-wide settings for a bill: a discount kept both as a percent and as an amount
 * against TotalAmount, plus the customer, a comment and payment details, each raising Prism change
 * notifications for binding. The percent and amount setters call each other. A percent goes
 * through RecalculateDiscountAmount to become a cent-rounded amount, and an amount rederives a
 * six-decimal percent. This repeats until a setter sees its value unchanged and returns early.
 * DiscountPercentRounded is a whole-number entry point into the same loop, and AmountWithDiscount
 * reads the percent against TotalAmount, or falls back to TerminalDocumentAmount while no discount
 * applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Veltator.Prisanix.ClientV2.Models.Database;
using Prism.Mvvm;

namespace Veltator.Prisanix.ClientV2.Models
{
    /// <summary>
    /// Document-level discount, customer and payment choices for the bill being issued.
    /// </summary>
    public class TerminalDocumentOptions : BindableBase
    {
        /// <summary>
        /// These two fields are written only inside the DiscountPercent and DiscountAmount setters,
        /// which read each other's field, so they change together through the setter chain below.
        /// </summary>
        private decimal _discountPercent;
        /// <summary>
        /// Holds the last whole-number entry; the DiscountPercentRounded getter never reads it and
        /// always rounds the exact percent instead.
        /// </summary>
        private decimal _discountPercentRounded;
        private decimal _discountAmount;

        private decimal _terminalDocumentAmount;

        /// <summary>
        /// The document amount shown when no document discount applies.
        /// </summary>
        public decimal TerminalDocumentAmount
        {
            get => _terminalDocumentAmount;
            set
            {
                // decimal.Equals compares values and ignores scale, so 5.0 and 5.00 count as equal
                // and raise nothing.
                if (decimal.Equals(_terminalDocumentAmount, value)) return;
                _terminalDocumentAmount = value;
                OnPropertyChanged(nameof(AmountWithDiscount));
                OnPropertyChanged(nameof(TerminalDocumentAmount));
            }
        }

        private decimal _totalAmount;

        /// <summary>
        /// Base for the document discount; discount amount and percent are computed against it.
        /// </summary>
        public decimal TotalAmount
        {
            get => _totalAmount;
            set
            {
                if (decimal.Equals(_totalAmount, value)) return;
                // A new total does not recompute DiscountAmount, which keeps its old value;
                // AmountWithDiscount uses the percent, so it follows the new total.
                _totalAmount = value;
                OnPropertyChanged(nameof(AmountWithDiscount));
                OnPropertyChanged(nameof(TotalAmount));
            }
        }



        private Customer _customer;

        public Customer Customer
        {
            get => _customer;
            set
            {
                // The static object.Equals accepts null on either side. A different customer also
                // refreshes IsCustomerExtraDataEntered, which is computed from it.
                if (Equals(_customer, value)) return;
                _customer = value;
                OnPropertyChanged(nameof(IsCustomerExtraDataEntered));
                OnPropertyChanged(nameof(Customer));
            }
        }

        /// <summary>
        /// True when any one of the customer's extra fields is filled, not all of them.
        /// </summary>
        public bool IsCustomerExtraDataEntered
        {
            get
            {
                if (Customer == null) return false;

                // A field holding only whitespace counts as empty.
                var requiredFields = new List<string>() { Customer.OIB, Customer.Email, Customer.ZipCode, Customer.Address, Customer.City };
                return requiredFields.Any(x => !string.IsNullOrWhiteSpace(x));
            }
        }

        private string _comment;

        public string Comment
        {
            get => _comment;
            set
            {
                if (string.Equals(_comment, value, StringComparison.Ordinal)) return;
                _comment = value;
                OnPropertyChanged(nameof(Comment));
            }
        }

        private PaymentMethod _paymentMethod;

        public PaymentMethod PaymentMethod
        {
            get => _paymentMethod;
            set
            {
                if (_paymentMethod == value) return;
                _paymentMethod = value;
                OnPropertyChanged(nameof(PaymentMethod));
            }
        }
        
        private int? _creditCardID;

        public int? CreditCardID
        {
            get => _creditCardID;
            set
            {
                if (_creditCardID == value) return;
                _creditCardID = value;
                OnPropertyChanged(nameof(CreditCardID));
            }
        }
        
        private string _creditCardString;

        public string CreditCardString
        {
            get => _creditCardString;
            set
            {
                if (string.Equals(_creditCardString, value, StringComparison.Ordinal)) return;
                _creditCardString = value;
                OnPropertyChanged(nameof(CreditCardString));
            }
        }

        private bool _discountWasIncreasedFromZero;

        /// <summary>
        /// Marks that a discount was applied, so the discounted total is used even after the
        /// percent returns to zero.
        /// </summary>
        public bool DiscountWasIncreasedFromZero
        {
            get => _discountWasIncreasedFromZero;
            set
            {
                if (_discountWasIncreasedFromZero == value) return;
                _discountWasIncreasedFromZero = value;
                OnPropertyChanged(nameof(AmountWithDiscount));
                OnPropertyChanged(nameof(DiscountWasIncreasedFromZero));
            }
        }

        private bool _itemsHaveIndividualDiscounts;

        /// <summary>
        /// Only raises its own notification; nothing in the discount arithmetic here reads it.
        /// </summary>
        public bool ItemsHaveIndividualDiscounts
        {
            get => _itemsHaveIndividualDiscounts;
            set
            {
                if (_itemsHaveIndividualDiscounts == value) return;
                _itemsHaveIndividualDiscounts = value;
                OnPropertyChanged(nameof(ItemsHaveIndividualDiscounts));
            }
        }

        /// <summary>
        /// Clamped to 0..100, and every change recomputes DiscountAmount from TotalAmount.
        /// </summary>
        public decimal DiscountPercent
        {
            get
            {
                return _discountPercent;
            }
            set
            {
                if (decimal.Equals(_discountPercent, value)) return;

                if (value > 100)
                {
                    this._discountPercent = 100;
                    OnPropertyChanged(nameof(DiscountAmount));
                    OnPropertyChanged(nameof(AmountWithDiscount));
                    OnPropertyChanged(nameof(DiscountPercentRounded));
                    OnPropertyChanged(nameof(DiscountPercent));
                }
                else if (value < 0)
                {
                    this._discountPercent = 0;
                    OnPropertyChanged(nameof(DiscountAmount));
                    OnPropertyChanged(nameof(AmountWithDiscount));
                    OnPropertyChanged(nameof(DiscountPercentRounded));
                    OnPropertyChanged(nameof(DiscountPercent));
                }
                else
                {
                    this._discountPercent = value;
                    OnPropertyChanged(nameof(DiscountAmount));
                    OnPropertyChanged(nameof(AmountWithDiscount));
                    OnPropertyChanged(nameof(DiscountPercentRounded));
                    OnPropertyChanged(nameof(DiscountPercent));
                }

                // For example, 10% of 19.99 sets the amount to 2.00, and 2.00 rederives the
                // percent as 10.005003. Recalculating gives 2.00 again, so the loop stops with the
                // percent at 10.005003 rather than 10.
                RecalculateDiscountAmount(_discountPercent);
            }
        }

        /// <summary>
        /// Whole-number view for input; e.g. a stored 12.5 shows as 13.
        /// </summary>
        public decimal DiscountPercentRounded
        {
            get
            {
                return Math.Round(_discountPercent, 0, MidpointRounding.AwayFromZero);
            }
            set
            {
                // Compares against the rounded exact percent, not against the stored whole-number
                // entry.
                if (decimal.Equals(DiscountPercentRounded, value)) return;

                // The entry is not clamped here. With a total of 20, an entry of 150 gives an
                // amount of 30.00, which the DiscountAmount cap reduces to 20, so the percent ends
                // at 100. An entry of 10 on 19.99 also ends at 10.005003, shown as 10.
                _discountPercentRounded = value;

                OnPropertyChanged(nameof(DiscountPercent));
                OnPropertyChanged(nameof(AmountWithDiscount));
                OnPropertyChanged(nameof(DiscountAmount));
                OnPropertyChanged(nameof(DiscountPercentRounded));

                // Echoing back the displayed rounding of the exact percent keeps the exact value,
                // so a binding does not lose precision on refresh.
                if (_discountPercentRounded == Math.Round(_discountPercent, 0, MidpointRounding.AwayFromZero))
                    RecalculateDiscountAmount(_discountPercent);
                else
                    RecalculateDiscountAmount(_discountPercentRounded);
            }
        }

        /// <summary>
        /// Capped at the total's magnitude; setting it rederives the percent, which recalls
        /// RecalculateDiscountAmount.
        /// </summary>
        public decimal DiscountAmount
        {
            get
            {
                return _discountAmount;
            }
            set
            {
                if (decimal.Equals(_discountAmount, value)) return;

                // The cap uses TotalAmount itself and keeps its sign. With a zero total, any
                // nonzero amount is replaced by 0, and the branch below then sets the percent to
                // 0.
                if (Math.Abs(value) > Math.Abs(TotalAmount))
                {
                    _discountAmount = TotalAmount;
                    OnPropertyChanged(nameof(DiscountPercent));
                    OnPropertyChanged(nameof(DiscountPercentRounded));
                    OnPropertyChanged(nameof(AmountWithDiscount));
                    OnPropertyChanged(nameof(DiscountAmount));
                }
                else
                {
                    _discountAmount = value;
                    OnPropertyChanged(nameof(DiscountPercent));
                    OnPropertyChanged(nameof(DiscountPercentRounded));
                    OnPropertyChanged(nameof(AmountWithDiscount));
                    OnPropertyChanged(nameof(DiscountAmount));
                }

                // Zero is handled apart to avoid dividing by a zero total.
                if (_discountAmount == 0)
                    DiscountPercent = 0;
                else
                {
                    // Six decimals so amount to percent to amount survives cent rounding; e.g.
                    // 1.00 of 3.00 gives 33.333333, back to 1.00.
                    DiscountPercent = Math.Round(_discountAmount / TotalAmount * 100, 6, MidpointRounding.AwayFromZero);
                    // A positive amount against a negative total gives a negative percent; e.g. 2
                    // of -10 gives -20. The DiscountPercent setter clamps that to 0, and its
                    // recalculation resets the amount to 0.
                    if (_discountPercent < 0) DiscountPercent = 0; else if (_discountPercent > 100) DiscountPercent = 100;
                }
            }
        }

        /// <summary>
        /// Applies DiscountPercent to TotalAmount instead of subtracting DiscountAmount, so the two
        /// can differ by fractions. For example, 19.99 at 10.005003% gives 17.9899999003, not 19.99
        /// - 2.00 = 17.99.
        /// </summary>
        public decimal AmountWithDiscount
        {
            get
            {
                // With no discount ever applied the document amount is used rather than
                // TotalAmount.
                if (!DiscountWasIncreasedFromZero && DiscountPercent == 0)
                    return TerminalDocumentAmount;
                var total = TotalAmount;

                if(DiscountPercent > 0)
                {
                    total = TotalAmount;
                }
                
                if (DiscountPercent > 100)
                {
                    DiscountPercent = 100;
                }

                // Not rounded here; e.g. 99.99 at 10% gives 89.991.
                return total - total * DiscountPercent / 100;
            }
        }

        /// <summary>
        /// The percent is not clamped here. Every call goes through the DiscountAmount setter, so
        /// it can also rewrite DiscountPercent via the cap, the clamp and the six-decimal
        /// rederivation.
        /// </summary>
        public void RecalculateDiscountAmount(decimal discountPercent)
        {
            // Rounds to cents; e.g. 7.5% of 19.99 = 1.499 becomes 1.50.
            DiscountAmount = Math.Round(discountPercent / 100 * TotalAmount, 2, MidpointRounding.AwayFromZero);
        }
    }
}
