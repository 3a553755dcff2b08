/*
 * A bindable line item that keeps quantity, price, discount percent and discount amount consistent
 * with each other, with Amount computed as quantity times price minus discount, rounded to two
 * decimals. Changing quantity or price recomputes the discount amount from the current percent.
 * Setting the percent clamps it to 0–100 and recomputes the amount. Setting the amount clamps it
 * to the gross value and its sign, then derives the percent back. Each setter raises change
 * notifications for the dependent properties so bound views refresh.
 */
using System;
using Prism.Mvvm;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class SimpleTerminalItem : BindableBase
    {
        private int _id;

        public int ID
        {
            get => _id;
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged();
            }
        }

        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                // Ordinal comparison, so a change in letter case counts as a change.
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                _name = value;
                OnPropertyChanged();
            }
        }

        private decimal quantity;

        public decimal Quantity
        {
            get
            {
                return quantity;
            }
            set
            {
                // Writes the discountAmount field directly, keeping DiscountPercent and bypassing
                // the DiscountAmount setter's clamping.
                if (this.quantity != value)
                {
                    this.quantity = value;

                    var originalAmount = (this.Quantity * this.Price);
                    // E.g. 10% of 3 × 4.50 = 13.50 gives 1.35; AwayFromZero rounds 0.125 up to
                    // 0.13.
                    this.discountAmount = Math.Round(this.discountPercent * originalAmount / 100, 2, MidpointRounding.AwayFromZero);

                    OnPropertyChanged(nameof(DiscountAmount));
                    OnPropertyChanged(nameof(Amount));
                    OnPropertyChanged(nameof(Price));
                    OnPropertyChanged(nameof(DiscountPercent));
                    OnPropertyChanged(nameof(Quantity));
                }
            }
        }
        private decimal _price;
        /// <summary>
        /// Private wrapper over _price that notifies every dependent property, including its own
        /// name.
        /// </summary>
        private decimal price
        {
            get => _price;
            set
            {
                if (decimal.Equals(_price, value)) return;
                _price = value;
                OnPropertyChanged(nameof(Price));
                OnPropertyChanged(nameof(Amount));
                OnPropertyChanged(nameof(Quantity));
                OnPropertyChanged(nameof(DiscountPercent));
                OnPropertyChanged(nameof(DiscountAmount));
                OnPropertyChanged(nameof(price));
            }
        }

        public decimal Price
        {
            get
            {
                return price;
            }
            set
            {
                // Unlike Quantity, this goes through the DiscountAmount setter, so the new amount
                // is clamped and DiscountPercent is recomputed from it.
                if (this.price != value)
                {
                    this.price = value;
                    var originalAmount = (this.Quantity * this.Price);
                    this.DiscountAmount = Math.Round(this.discountPercent * originalAmount / 100, 2, MidpointRounding.AwayFromZero);
                }

                // These notifications are raised even when the price did not change.
                OnPropertyChanged(nameof(Amount));
                OnPropertyChanged(nameof(Quantity));
                OnPropertyChanged(nameof(DiscountPercent));
                OnPropertyChanged(nameof(DiscountAmount));
                OnPropertyChanged(nameof(Price));
            }
        }

        private decimal discountPercent;
        public decimal DiscountPercent
        {
            get
            {
                return discountPercent;
            }
            set
            {
                if (this.discountPercent == value) return;

                // Out-of-range input is clamped: 150 stores 100, -5 stores 0.
                if (value > 100)
                {
                    this.discountPercent = 100;
                    OnPropertyChanged(nameof(DiscountAmount));
                    OnPropertyChanged(nameof(Amount));
                    OnPropertyChanged(nameof(DiscountPercent));
                }
                else if (value < 0)
                {
                    this.discountPercent = 0;
                    OnPropertyChanged(nameof(DiscountAmount));
                    OnPropertyChanged(nameof(Amount));
                    OnPropertyChanged(nameof(DiscountPercent));
                }
                else
                {
                    this.discountPercent = value;
                    OnPropertyChanged(nameof(DiscountAmount));
                    OnPropertyChanged(nameof(Amount));
                    OnPropertyChanged(nameof(DiscountPercent));
                }

                // Runs in every branch; through the DiscountAmount setter it can re-round the
                // percent, e.g. 12.345% of gross 10 gives discount 1.23, then the percent becomes
                // 12.30.
                var originalAmount = (this.Quantity * this.Price);
                this.DiscountAmount = Math.Round(this.discountPercent * originalAmount / 100, 2, MidpointRounding.AwayFromZero);
            }
        }

        private decimal discountAmount;
        public decimal DiscountAmount
        {
            get
            {
                return discountAmount;
            }
            set
            {
                if (this.discountAmount == value) return;

                var originalAmount = (this.Quantity * this.Price);

                // A discount whose sign is opposite to the quantity's is reset to 0; with quantity
                // 0 neither test matches.
                if ((value < 0 && Quantity > 0) || (value > 0 && Quantity < 0))
                {
                    this.discountAmount = 0;
                    OnPropertyChanged(nameof(DiscountPercent));
                    OnPropertyChanged(nameof(Amount));
                    OnPropertyChanged(nameof(DiscountAmount));
                }
                else if (Math.Abs(value) > Math.Abs(originalAmount))
                {
                    this.discountAmount = originalAmount;
                    OnPropertyChanged(nameof(DiscountPercent));
                    OnPropertyChanged(nameof(Amount));
                    OnPropertyChanged(nameof(DiscountAmount));
                }
                else
                {
                    this.discountAmount = value;
                    OnPropertyChanged(nameof(DiscountPercent));
                    OnPropertyChanged(nameof(Amount));
                    OnPropertyChanged(nameof(DiscountAmount));
                }

                // A zero discount resets the percent through its setter, which assigns
                // DiscountAmount 0 again and returns early on the equality check.
                if (discountAmount == 0)
                {
                    this.discountAmount = 0;
                    OnPropertyChanged(nameof(DiscountPercent));
                    OnPropertyChanged(nameof(Amount));
                    OnPropertyChanged(nameof(DiscountAmount));
                    DiscountPercent = 0;
                }
                else
                {
                    // Only a nonzero discount reaches this division, and the clamps above allow
                    // that only when gross is nonzero; e.g. discount 2 on gross 13.50 gives 14.81.
                    this.discountPercent = Math.Round(100 * discountAmount / originalAmount, 2, MidpointRounding.AwayFromZero);
                    OnPropertyChanged(nameof(DiscountPercent));
                    // A negative ratio, as a negative price produces, goes through the
                    // DiscountPercent setter, which clamps it to 0 and so sets DiscountAmount to 0
                    // as well.
                    if (discountPercent < 0) DiscountPercent = 0; else if (discountPercent > 100) DiscountPercent = 100;
                }
            }
        }

        public decimal Amount
        {
            get
            {
                var originalAmount = (this.Quantity * this.Price);
                // Recomputed on every read and never stored; e.g. 3 × 4.50 minus 1.35 gives 12.15.
                return Math.Round(originalAmount - DiscountAmount, 2, MidpointRounding.AwayFromZero);
            }
        }
    }
}
