/*
 * Evaluates an expiry date against the current Croatian time. HasExpired turns true once the date
 * passes, IsExpiring within the threshold days before it, and RequiresAttention for either. The
 * class also records when a check last ran.
 */
using Veltator.Prisanix.ClientV2.Common;
using System;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class ExpirationInfo
    {
        private int _expiryThresholdInDays;

        public ExpirationInfo(int expiryThresholdInDays)
        {
            _expiryThresholdInDays = expiryThresholdInDays;
        }

        /// <summary>
        /// With a threshold of 30 and an expiry 10 days away, 10 &lt;= 30 makes it expiring; when
        /// HasData is false, all three flags are false.
        /// </summary>
        public bool IsExpiring => HasData && !HasExpired && ExpiryDate.ToCroatianTimeOffset().Subtract(DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset()).TotalDays <= (_expiryThresholdInDays);
        public bool HasExpired => HasData && ExpiryDate.ToCroatianTimeOffset() < DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset();
        public bool RequiresAttention => IsExpiring || HasExpired;

        public DateTimeOffset ExpiryDate { get; set; }
        public string ExpiryDateString => ExpiryDate.ToCroatianTimeOffset().ToString("d.M.yyyy.");
        public string ExpiryDateTimeString => ExpiryDate.ToCroatianTimeOffset().ToString("d.M.yyyy. H:mm");
        public string Message { get; set; }
        public bool HasData { get; set; } = true;


        //  LastInternalCheck is for starting Check...Async methods. Substract value below from LastInternalCheck to trigger check
        private int _internalCheckTresholdDays { get; set; } = 1;
        public DateTimeOffset LastInternalCheck { get; set; } = DateTimeOffset.MinValue;
        /// <summary>
        /// LastInternalCheck starts at DateTimeOffset.MinValue, so the first read is true; once it
        /// is set, the value is true again only after more than one day has passed.
        /// </summary>
        public bool NeedsReCheck => DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset().Subtract(LastInternalCheck).TotalDays > _internalCheckTresholdDays;



    }
}
