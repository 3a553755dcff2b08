/*
 * Wraps CompanySubscription with computed state and display strings for a subscription list. State
 * checks compare SubscriptionStatus with fixed literals, and they compare dates with the current
 * Croatian time from DateTimeOffsetExtensions. Every getter recomputes on each read, so values
 * shift as the clock moves. Properties that call SubscriptionStatus.Equals need a non-null status,
 * while DaysToExpireDisplayValue uses == and tolerates null.
 */
using System;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class CompanySubscriptionModel : CompanySubscription
    {
        // Buyer information for invoice which will be generated
        public bool IsSubscriptionInvoiceSentByEmail { get; set; }


        // State time stuff
        public bool IsExtendSubscriptionButtonVisible => SubscriptionStatus.Equals("Aktivno") || SubscriptionStatus.Equals("Isteklo");
        /// <summary>
        /// Requires status "Aktivno", a start date no later than today, and either no end date or
        /// one no earlier than today, so a missing ValidTo counts as open-ended.
        /// </summary>
        public bool IsSubscriptionCurrentlyActive => SubscriptionStatus.Equals("Aktivno") && 
            ValidFrom.Date <= DateTimeOffsetExtensions.CurrentCroatianTime().Date && (!ValidTo.HasValue || (ValidTo.Value) >= DateTimeOffsetExtensions.CurrentCroatianTime().Date);

        // Display formats
        public string InvoiceNumberDisplayValue => InvoiceNumber ?? "-";
        public string ValidFromDisplayValue => ValidFrom.ToCroatianTime().ToString("dd.MM.yyyy.");
        public string ValidToDisplayValue => ValidTo.HasValue ? ValidTo.Value.ToCroatianTime().ToString("dd.MM.yyyy.") : "-";

        /// <summary>
        /// On phones the two dates sit on separate lines; elsewhere they are joined with " - ".
        /// </summary>
        public string PeriodDisplayValue => Device.Idiom == TargetIdiom.Phone ? $"{ValidFromDisplayValue}\n{ValidToDisplayValue}" : $"{ValidFromDisplayValue} - {ValidToDisplayValue}";

        public string InsertTimeDisplayValue => InsertTime.ToCroatianTime().ToString("dd.MM.yyyy.");
        public string SubscriptionTotalPriceDisplayValue => SubscriptionTotalPrice.HasValue ? SubscriptionTotalPrice.Value.ToString() : "-";
        public string DaysToExpireDisplayValue
        {
            get
            {
                // Checks run in order: cancellation first, then a future start, then a missing end
                // date, so a cancelled subscription reports "Otkazana" even before it starts.
                if (SubscriptionStatus == "Otkazano") 
                    return "Otkazana";
                if (ValidFrom.ToCroatianTime().Date > DateTime.Now.Date)
                    return "Nije počela";
                if (!ValidTo.HasValue)
                    return "-";

                // Both sides are whole dates, so TotalDays is a whole number: an end three days
                // ahead gives 3 and "Za " plus days.ToBrojDanaString(), an end today gives 0 and
                // "Danas", and an end yesterday gives -1 and "Istekla".
                var timeSpan = ValidTo.Value.ToCroatianTime().Date - DateTime.Now.Date;
                var doubleDays = timeSpan.TotalDays;
                var days = (int)timeSpan.TotalDays;
                
                if (doubleDays < 0.0) 
                    return "Istekla";
                if (days == 0) 
                    return "Danas";
                if (days == 1) 
                    return "Sutra";

                return "Za " + days.ToBrojDanaString();
            }
        }

        // Near Expiry
        public bool IsNearExpiry
        {
            get
            {
                var current = DateTimeOffsetExtensions.CurrentCroatianTime();
                // True only for an active, started subscription whose end lies strictly within the
                // next 14 days; an end 10 days away qualifies, while one 20 days away does not.
                return
                SubscriptionStatus.Equals("Aktivno") &&
                    ValidFrom <= current &&
                    ValidTo.HasValue &&
                    ValidTo.Value > current &&
                    ValidTo.Value < current.AddDays(14);
            }
        }

        // Needed for DateView
        public DateTime ValidFromDateTime { get => ValidFrom.ToCroatianTime(); set => ValidFrom = value.FromCroatianTime(); }
    }
}
