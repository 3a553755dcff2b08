/*
 * Adds read-only text projections over CompanySetting for display: flags go through ToDaNe,
 * FiscalizeQuotations goes through GetDescription, and the buyer label falls back to a default.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class CompanySettingsModel : CompanySetting
    {
        public string ResidenceTaxModuleText => ResidenceTaxModule.ToDaNe();
        /// <summary>
        /// These two are plain settable properties rather than computed ones, so callers must fill
        /// them.
        /// </summary>
        public string ResidenceTaxAdultsText { get; set; }
        public string ResidenceTaxChildrenText { get; set; }
        /// <summary>
        /// A null, empty or whitespace-only UserDefinedBuyersName yields "KUPAC"; any other value
        /// is returned unchanged.
        /// </summary>
        public string UserDefinedBuyersNameText => string.IsNullOrWhiteSpace(UserDefinedBuyersName) ? "KUPAC" : UserDefinedBuyersName;
        public string RequireR1R2BuyerInfoText => RequireR1R2BuyerInfo.ToDaNe();
        public string AnchorInvoiceFooterAtBottomText => AnchorInvoiceFooterAtBottom.ToDaNe();
        public string IsSubcriptionInvoiceSentByEmailText => IsSubscriptionInvoiceSentByEmail.ToDaNe();
        public string FiscalizeQuotationsText => FiscalizeQuotations.GetDescription();


    }
}
