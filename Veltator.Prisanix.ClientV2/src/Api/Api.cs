namespace Veltator.Prisanix.ClientV2.Api {
    using System = global::System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public partial class TagEditData {
        
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TerminalID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TerminalID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsDeleted", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsDeleted { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InsertTime", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? InsertTime { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsNew", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsNew { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public partial class CompanySettingEditData {
        
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ResidenceTaxModule", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? ResidenceTaxModule { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ResidenceTaxAdultsID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ResidenceTaxAdultsID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ResidenceTaxChildrenID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ResidenceTaxChildrenID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TerminalClosuresReportTypeID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TerminalClosuresReportTypeID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserDefinedBuyersName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserDefinedBuyersName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("RequireR1R2BuyerInfo", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? RequireR1R2BuyerInfo { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsSubscriptionInvoiceSentByEmail", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsSubscriptionInvoiceSentByEmail { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("AnchorInvoiceFooterAtBottom", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? AnchorInvoiceFooterAtBottom { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("DisableWarehouse", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? DisableWarehouse { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("OnlinePosPagingLimit", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? OnlinePosPagingLimit { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public partial class SubscriptionRenewEditData {
        
        [Newtonsoft.Json.JsonPropertyAttribute("SelectedSubscriptionLength", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? SelectedSubscriptionLength { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ValidFrom", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ValidFrom { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("AreServiceTermsAccepted", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? AreServiceTermsAccepted { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("NumberOfTerminals", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? NumberOfTerminals { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("SubscriptionID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? SubscriptionID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsDateFromEditable", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsDateFromEditable { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsSubscriptionInvoiceSentByEmail", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsSubscriptionInvoiceSentByEmail { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public partial class SubscriptionNewListInfo {
        
        [Newtonsoft.Json.JsonPropertyAttribute("SubscriptionId", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? SubscriptionId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyId", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyId { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyOib", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyOib { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CompanyName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("SubscriptionTotalPrice", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? SubscriptionTotalPrice { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("SubscriptionStatus", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SubscriptionStatus { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ValidFrom", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ValidFrom { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ValidTo", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ValidTo { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InsertTime", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? InsertTime { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsCompanyDisabled", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsCompanyDisabled { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tender", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tender { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("InvoiceNumber", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string InvoiceNumber { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IncludedTerminals", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? IncludedTerminals { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsObveznikJavneNabave", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsObveznikJavneNabave { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public partial class CertificateInfo_v2 {
        
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ValidFrom", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ValidFrom { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ValidTo", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset? ValidTo { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("PrivateKey", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string PrivateKey { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public partial class UserLocationEditData_v2 {
        
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UserID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? UserID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Role", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Role { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public partial class LookupData {
        
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("AltID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public object AltID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Value", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Value { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public partial class ItemCategoryInfoData_v2 {
        
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxGroupID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TaxGroupID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("SeqNo", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? SeqNo { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public partial class UnitOfMeasureInfoData {
        
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Description", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Archived", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Archived { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v12.0.0.2)")]
    public partial class ItemInfoData {
        
        [Newtonsoft.Json.JsonPropertyAttribute("ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemTypeID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ItemTypeID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CompanyID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CompanyID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Name", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax1ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Tax1ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax1Type", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax1Type { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax1Percent", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Tax1Percent { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax2ID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? Tax2ID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax2Type", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax2Type { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Tax2Percent", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Tax2Percent { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("SupplyPrice", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? SupplyPrice { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("NetPrice", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? NetPrice { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("RetailPrice", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? RetailPrice { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("MarkupPercent", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? MarkupPercent { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Code", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Code { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Description", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CategoryID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? CategoryID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("BrandID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? BrandID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("SupplierID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? SupplierID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Barcode", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Barcode { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("StockTracking", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? StockTracking { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("StockMinQuantity", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? StockMinQuantity { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TypeName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string TypeName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("CategoryName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string CategoryName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("BrandName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string BrandName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("SupplierName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SupplierName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemFileID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ItemFileID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ImageUri", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ImageUri { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ImageRelativePath", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ImageRelativePath { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("FeeName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FeeName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("FeeType", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string FeeType { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("FeeAmount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? FeeAmount { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UnitOfMeasure", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UnitOfMeasure { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("Archived", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? Archived { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("UnitOfMeasureID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? UnitOfMeasureID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("TaxGroupID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? TaxGroupID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("LocationID", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? LocationID { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("ItemCategoryLocationName", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ItemCategoryLocationName { get; set; }
        
        [Newtonsoft.Json.JsonPropertyAttribute("IsZeroInventoryCount", Required=Newtonsoft.Json.Required.Default, NullValueHandling=Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool? IsZeroInventoryCount { get; set; }
    }
}
