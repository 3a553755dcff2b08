namespace Veltator.Prisanix.ClientV2.Api {
    using System = global::System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.13.2.0 (NJsonSchema v10.5.2.0 (Newtonsoft.Json v12.0.0.2))")]
    public interface IPosClient : IPosClientBase {
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertItemAsync(ItemEditData itemEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertItemAsync(ItemEditData itemEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateItemAsync(ItemEditData itemEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateItemAsync(ItemEditData itemEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_DeleteItemAsync(int itemID);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_DeleteItemAsync(int itemID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_DeleteComplexItemAsync(ItemEditData itemEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_DeleteComplexItemAsync(ItemEditData itemEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertCertificateAsync(CertificateRegistrationData data);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertCertificateAsync(CertificateRegistrationData data, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateLocationHeaderFooterAsync(LocationEditData locationEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateLocationHeaderFooterAsync(LocationEditData locationEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateUserAsync(UserEditData userEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateUserAsync(UserEditData userEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertUserAsync(UserEditData userEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertUserAsync(UserEditData userEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_DeleteUserAsync(int userID);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_DeleteUserAsync(int userID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateTagAsync(TagEditData tagEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateTagAsync(TagEditData tagEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertTagAsync(TagEditData tagEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertTagAsync(TagEditData tagEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_DeleteTagAsync(int tagID);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_DeleteTagAsync(int tagID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertCompanySettingsAsync(CompanySettingEditData companySettingEditData, System.Nullable<int> fiscalizeQuotations);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertCompanySettingsAsync(CompanySettingEditData companySettingEditData, System.Nullable<int> fiscalizeQuotations, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateCompanySettingsAsync(CompanySettingEditData companySettingEditData, System.Nullable<int> fiscalizeQuotations);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateCompanySettingsAsync(CompanySettingEditData companySettingEditData, System.Nullable<int> fiscalizeQuotations, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertRenewedSubscriptionAsync(SubscriptionRenewEditData subscriptionRenewEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertRenewedSubscriptionAsync(SubscriptionRenewEditData subscriptionRenewEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SubscriptionNewListInfo>> GetAllSubscriptionsAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SubscriptionNewListInfo>> GetAllSubscriptionsAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<CertificateInfo_v2>> GetCertificateListAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<CertificateInfo_v2>> GetCertificateListAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UserLocationEditData_v2>> GetUsersLocationsAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UserLocationEditData_v2>> GetUsersLocationsAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<LocationEditData>> GetLocationsByCompanyIDAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<LocationEditData>> GetLocationsByCompanyIDAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<LookupData>> GetItemCategoriesAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<LookupData>> GetItemCategoriesAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ItemCategoryInfoData_v2>> GetItemCategories_v2Async();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ItemCategoryInfoData_v2>> GetItemCategories_v2Async(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UnitOfMeasureInfoData>> GetUnitsOfMeasureAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UnitOfMeasureInfoData>> GetUnitsOfMeasureAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UnitOfMeasureInfoData>> GetUnitsOfMeasure_v2Async();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UnitOfMeasureInfoData>> GetUnitsOfMeasure_v2Async(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ItemInfoData>> GetItemsAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ItemInfoData>> GetItemsAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ItemInfoData_v2>> GetItemsAndMaterialsAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ItemInfoData_v2>> GetItemsAndMaterialsAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ItemPartInfoData>> GetItemPartsAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ItemPartInfoData>> GetItemPartsAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<CompanyEditData> GetCompanyAsync();
        
        System.Threading.Tasks.Task<CompanyEditData> GetCompanyAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<LocationInfoData>> GetLocationsAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<LocationInfoData>> GetLocationsAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<TerminalEditData>> GetTerminalsAsync(int locationID);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<TerminalEditData>> GetTerminalsAsync(int locationID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UserInfoData>> GetUsersAsync(int locationID);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UserInfoData>> GetUsersAsync(int locationID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UserEditData>> GetUsers_v2Async();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UserEditData>> GetUsers_v2Async(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<VersionInfoData>> GetTableVersionsAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<VersionInfoData>> GetTableVersionsAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<RegisterClientData> RegisterExistingTerminalAsync(int locationID, int terminalID, int clientID, string platformInfo);
        
        System.Threading.Tasks.Task<RegisterClientData> RegisterExistingTerminalAsync(int locationID, int terminalID, int clientID, string platformInfo, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<string> InsertInvoiceAsync(InsertInvoiceModel model);
        
        System.Threading.Tasks.Task<string> InsertInvoiceAsync(InsertInvoiceModel model, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<string> InsertQuotationAsync(InsertQuotationModel model);
        
        System.Threading.Tasks.Task<string> InsertQuotationAsync(InsertQuotationModel model, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ClientV2QuotationListData> GetQuotationsByPageAsync(GetInvoicesByPageModel model);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ClientV2QuotationListData> GetQuotationsByPageAsync(GetInvoicesByPageModel model, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<int> CloseTerminalAsync(int userID);
        
        System.Threading.Tasks.Task<int> CloseTerminalAsync(int userID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<TaxGroupInfoData>> GetTaxesAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<TaxGroupInfoData>> GetTaxesAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<TagInfoData>> GetTagsAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<TagInfoData>> GetTagsAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<QuotationCounterData>> GetQuotationCountersAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<QuotationCounterData>> GetQuotationCountersAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<InvoiceCounterData>> GetInovoiceCountersAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<InvoiceCounterData>> GetInovoiceCountersAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<TerminalClosureSummaryData> GetTerminalClosureSummaryAsync(System.Nullable<int> closureID, System.Nullable<System.DateTimeOffset> closureTime);
        
        System.Threading.Tasks.Task<TerminalClosureSummaryData> GetTerminalClosureSummaryAsync(System.Nullable<int> closureID, System.Nullable<System.DateTimeOffset> closureTime, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SaleSummaryByDaysInfoData>> GetSaleSummaryByDaysAsync(System.DateTimeOffset startDate, System.DateTimeOffset endDate);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SaleSummaryByDaysInfoData>> GetSaleSummaryByDaysAsync(System.DateTimeOffset startDate, System.DateTimeOffset endDate, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SaleSummaryByItemsInfoData>> GetSaleSummaryByItemsAsync(System.DateTimeOffset startDate, System.DateTimeOffset endDate);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SaleSummaryByItemsInfoData>> GetSaleSummaryByItemsAsync(System.DateTimeOffset startDate, System.DateTimeOffset endDate, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<CustomerInfoData>> GetCustomersAsync(string filter);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<CustomerInfoData>> GetCustomersAsync(string filter, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<InventoryStatusInfoData>> GetInventoryStatusAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<InventoryStatusInfoData>> GetInventoryStatusAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<InventoryItemInfoData>> GetTerminalClosureInventoryInfoAsync(int closureID);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<InventoryItemInfoData>> GetTerminalClosureInventoryInfoAsync(int closureID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<TerminalClosureInfoData>> GetTerminalClosuresListAsync(System.DateTimeOffset startDate, System.DateTimeOffset endDate);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<TerminalClosureInfoData>> GetTerminalClosuresListAsync(System.DateTimeOffset startDate, System.DateTimeOffset endDate, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<InvoiceEditData> GetInvoiceAsync(long id);
        
        System.Threading.Tasks.Task<InvoiceEditData> GetInvoiceAsync(long id, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<QuotationEditData> GetQuotationAsync(long id);
        
        System.Threading.Tasks.Task<QuotationEditData> GetQuotationAsync(long id, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task StornoQuotationAsync(int id, int userID);
        
        System.Threading.Tasks.Task StornoQuotationAsync(int id, int userID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<QuotationInfoData> GetQuotationInfoDataAsync(long id);
        
        System.Threading.Tasks.Task<QuotationInfoData> GetQuotationInfoDataAsync(long id, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<PrintableInvoiceData> GetInvoicePrintableAsync(long id, int printFormatID, int posLineWidth, int posInvoiceType);
        
        System.Threading.Tasks.Task<PrintableInvoiceData> GetInvoicePrintableAsync(long id, int printFormatID, int posLineWidth, int posInvoiceType, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Veltator.Prisanix.ClientV2.Models.InvoiceListData>> GetInvoicesAsync(GetInvoicesModel model);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Veltator.Prisanix.ClientV2.Models.InvoiceListData>> GetInvoicesAsync(GetInvoicesModel model, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<ServerPagedInvoiceListData> GetInvoicesByPage2Async(GetInvoicesByPageModel model);
        
        System.Threading.Tasks.Task<ServerPagedInvoiceListData> GetInvoicesByPage2Async(GetInvoicesByPageModel model, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ClientV2ServerPagedInvoiceListData> GetInvoicesByPageAsync(GetInvoicesByPageModel model);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ClientV2ServerPagedInvoiceListData> GetInvoicesByPageAsync(GetInvoicesByPageModel model, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.DateTimeOffset> GetServerTimeWithOffsetAsync();
        
        System.Threading.Tasks.Task<System.DateTimeOffset> GetServerTimeWithOffsetAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<LookupData>> GetCreditCardsAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<LookupData>> GetCreditCardsAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<CompanySettingEditData> GetCompanySettingsAsync();
        
        System.Threading.Tasks.Task<CompanySettingEditData> GetCompanySettingsAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task LogAsync(ClientLogReq model);
        
        System.Threading.Tasks.Task LogAsync(ClientLogReq model, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<bool> IsCompanyAlreadyRegisteredAsync(string oIB);
        
        System.Threading.Tasks.Task<bool> IsCompanyAlreadyRegisteredAsync(string oIB, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<CustomerEditData> InsertOrUpdateCustomerAsync(CustomerEditData customer);
        
        System.Threading.Tasks.Task<CustomerEditData> InsertOrUpdateCustomerAsync(CustomerEditData customer, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SpecialOfferEditData>> GetSpecialOffersAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SpecialOfferEditData>> GetSpecialOffersAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<LoginInfoData> LoginExtendedAsync(string oIB, string username, string password, string applicationVersion, string operatingSystem);
        
        System.Threading.Tasks.Task<LoginInfoData> LoginExtendedAsync(string oIB, string username, string password, string applicationVersion, string operatingSystem, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<bool> LoginCheckAsync(string oIB, string username, string password);
        
        System.Threading.Tasks.Task<bool> LoginCheckAsync(string oIB, string username, string password, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<bool> IsTerminalArchivedAsync(int terminalID);
        
        System.Threading.Tasks.Task<bool> IsTerminalArchivedAsync(int terminalID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<PaginationResultWrapperOfItemInfoData> GetItemsPagedAsync(int pageNumber, int pageSize);
        
        System.Threading.Tasks.Task<PaginationResultWrapperOfItemInfoData> GetItemsPagedAsync(int pageNumber, int pageSize, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<PaginationResultWrapperOfItemInfoData_v2> GetItemsAndMaterialsPagedAsync(int pageNumber, int pageSize);
        
        System.Threading.Tasks.Task<PaginationResultWrapperOfItemInfoData_v2> GetItemsAndMaterialsPagedAsync(int pageNumber, int pageSize, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<PaginationResultWrapperOfInventoryStatusInfoData> GetInventoryStatusPagedAsync(int pageNumber, int pageSize);
        
        System.Threading.Tasks.Task<PaginationResultWrapperOfInventoryStatusInfoData> GetInventoryStatusPagedAsync(int pageNumber, int pageSize, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<PaginationResultWrapperOfTerminalClosureInfoData> GetTerminalClosuresListPagedAsync(System.DateTimeOffset startDate, System.DateTimeOffset endDate, int pageNumber, int pageSize);
        
        System.Threading.Tasks.Task<PaginationResultWrapperOfTerminalClosureInfoData> GetTerminalClosuresListPagedAsync(System.DateTimeOffset startDate, System.DateTimeOffset endDate, int pageNumber, int pageSize, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<PaginationResultWrapperOfSaleSummaryByItemsInfoData> GetSaleSummaryByItemsPagedAsync(System.DateTimeOffset startDate, System.DateTimeOffset endDate, int pageNumber, int pageSize);
        
        System.Threading.Tasks.Task<PaginationResultWrapperOfSaleSummaryByItemsInfoData> GetSaleSummaryByItemsPagedAsync(System.DateTimeOffset startDate, System.DateTimeOffset endDate, int pageNumber, int pageSize, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<byte[]> GetCompanyPrintableLogoAsync(int printFormatID);
        
        System.Threading.Tasks.Task<byte[]> GetCompanyPrintableLogoAsync(int printFormatID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<NotificationInfoData>> GetActiveNotificationsAsync(int platformID, string platformVersion);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<NotificationInfoData>> GetActiveNotificationsAsync(int platformID, string platformVersion, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SimplifiedTaxRecapitulationInfoData>> GetSimplifiedTaxRecapitulationAsync(System.DateTimeOffset startDate, System.DateTimeOffset endDate);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SimplifiedTaxRecapitulationInfoData>> GetSimplifiedTaxRecapitulationAsync(System.DateTimeOffset startDate, System.DateTimeOffset endDate, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ClientRegistrationInfoData> RegistrationAndSetupAsync(RegistrationAndSetupData data);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ClientRegistrationInfoData> RegistrationAndSetupAsync(RegistrationAndSetupData data, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.RegistrationLookupsAndInfo> GetRegistrationLookupsAndInfoAsync();
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.RegistrationLookupsAndInfo> GetRegistrationLookupsAndInfoAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.CertificateInfo> GetCertificateInfoAsync();
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.CertificateInfo> GetCertificateInfoAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<bool> IsCompanyRegistrationConfirmedAsync(int companyID);
        
        System.Threading.Tasks.Task<bool> IsCompanyRegistrationConfirmedAsync(int companyID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task SendConfirmationEmailsAsync(int companyID);
        
        System.Threading.Tasks.Task SendConfirmationEmailsAsync(int companyID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<string> PayCekCancelPaymentAsync(string payment_code);
        
        System.Threading.Tasks.Task<string> PayCekCancelPaymentAsync(string payment_code, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<string> PayCekGetPaymentInfoAsync(string payment_code);
        
        System.Threading.Tasks.Task<string> PayCekGetPaymentInfoAsync(string payment_code, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<string> PayCekGetProfileInfoAsync(string profile_code);
        
        System.Threading.Tasks.Task<string> PayCekGetProfileInfoAsync(string profile_code, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.OpenPaymentResultData> PayCekOpenPaymentAsync(OpenPaymentData data);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.OpenPaymentResultData> PayCekOpenPaymentAsync(OpenPaymentData data, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<LocationInfoData>> GetDemoLocationListAsync();
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<LocationInfoData>> GetDemoLocationListAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<RegisterClientData> RequestNewDemoCompanyRegistrationAsync(int locationID, int clientID, string platformInfo);
        
        System.Threading.Tasks.Task<RegisterClientData> RequestNewDemoCompanyRegistrationAsync(int locationID, int clientID, string platformInfo, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<AssignedSubscriptionsSummaryData> GetSubscriptionSummaryForTerminalAsync();
        
        System.Threading.Tasks.Task<AssignedSubscriptionsSummaryData> GetSubscriptionSummaryForTerminalAsync(System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task SaveClientConfigurationAsync(ClientConfigurationEditData clientConfiguration);
        
        System.Threading.Tasks.Task SaveClientConfigurationAsync(ClientConfigurationEditData clientConfiguration, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<ClientConfigurationEditData> GetLastClientConfigurationAsync(System.Nullable<int> clientID);
        
        System.Threading.Tasks.Task<ClientConfigurationEditData> GetLastClientConfigurationAsync(System.Nullable<int> clientID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<PdfReport> GetPdfReportAsync(string reportName, System.DateTimeOffset dateFrom, System.DateTimeOffset dateTo);
        
        System.Threading.Tasks.Task<PdfReport> GetPdfReportAsync(string reportName, System.DateTimeOffset dateFrom, System.DateTimeOffset dateTo, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<LookupInfo>> GetSubscriptionDurationsAndPricesAsync(int numberOfTerminals);
        
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<LookupInfo>> GetSubscriptionDurationsAndPricesAsync(int numberOfTerminals, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<SubscriptionNewInfoData> GetSubscriptionNewAsync(int subscriptionID);
        
        System.Threading.Tasks.Task<SubscriptionNewInfoData> GetSubscriptionNewAsync(int subscriptionID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertItemCategoryAsync(ItemCategoryEditData itemCategoryEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertItemCategoryAsync(ItemCategoryEditData itemCategoryEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateItemCategoryAsync(ItemCategoryEditData itemCategoryEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateItemCategoryAsync(ItemCategoryEditData itemCategoryEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_DeleteItemCategoryAsync(int itemCategoryID);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_DeleteItemCategoryAsync(int itemCategoryID, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertUnitOfMeasureAsync(UnitOfMeasureEditData unitOfMeasureEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_InsertUnitOfMeasureAsync(UnitOfMeasureEditData unitOfMeasureEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateUnitOfMeasureAsync(UnitOfMeasureEditData unitOfMeasureEditData);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_UpdateUnitOfMeasureAsync(UnitOfMeasureEditData unitOfMeasureEditData, System.Threading.CancellationToken cancellationToken);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_DeleteUnitOfMeasureAsync(int unitOfMeasureID);
        
        System.Threading.Tasks.Task<Veltator.Prisanix.ClientV2.Api.ServerResponseData> Admin_DeleteUnitOfMeasureAsync(int unitOfMeasureID, System.Threading.CancellationToken cancellationToken);
    }
}
