/*
 * Maps per-company options such as residence-tax IDs, report type, buyer-info and footer switches,
 * and the paging limit. FiscalizeQuotations is marked Ignore, so it is not stored in this table
 * and holds only what is assigned in memory.
 */
using Veltator.Prisanix.ClientV2.Common;
using SQLite;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("CompanySettings")]
    public class CompanySetting
    {
        [PrimaryKey]
        public int ID { get; set; }
        public int CompanyID { get; set; }
        public int? ResidenceTaxAdultsID { get; set; }
        public int? ResidenceTaxChildrenID { get; set; }
        public bool ResidenceTaxModule { get; set; }
        public int TerminalClosuresReportTypeID { get; set; }
        public string UserDefinedBuyersName { get; set; }
        public bool RequireR1R2BuyerInfo { get; set; }
        public bool AnchorInvoiceFooterAtBottom { get; set; }
        public bool IsSubscriptionInvoiceSentByEmail { get; set; }
        public bool DisableWarehouse { get; set; }
        public int? OnlinePosPagingLimit { get; set; }

        //Fiskalizacija ponuda
        [Ignore]
        public QuotationFiscalizationTypes FiscalizeQuotations { get; set; }
    }
}
