/*
 * Holds the terminal entered at registration; the constructor starts invoice numbering at 1 and
 * sets the subscription start to today's date from
 * DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset.
 */
using System;

namespace Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup
{
    public class TerminalRegistrationData
    {
        public TerminalRegistrationData()
        {
            NextInvoiceNumber = 1;
            // Date cuts the time to midnight and yields a DateTime, which the implicit conversion
            // back to DateTimeOffset gives the device's local offset.
            SubscriptionValidFrom = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset().Date;
        }

        public string Name { get; set; }
        public long? Code { get; set; }
        public DateTimeOffset? SubscriptionValidFrom { get; set; }
        public int? SubscriptionDurationMonths { get; set; }
        public int? DeviceType { get; set; }
        public int? NextInvoiceNumber { get; set; }
    }
}
