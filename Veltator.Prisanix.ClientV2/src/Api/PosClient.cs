/*
 * Every back-end call goes through one private Post<T> helper. The public Async methods only name
 * the operation, pack their arguments into an anonymous object and choose the result type, and the
 * overload without a token passes CancellationToken.None. Post<T> first makes sure a session
 * exists, then builds the URL and JSON body, attaches the session and admin headers, and turns a
 * non-success status into ApiException. The session ID and the device registration are state
 * shared by all calls on one instance. The registration is read lazily from the Registrations
 * table unless FetchSessionID(Registration) supplies one, and a session is opened on demand by the
 * first call, so no explicit opening step is required before other operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Api
{
    /// <summary>
    /// The HTTP client of the back-end: each operation POSTs its named arguments as one JSON object
    /// to {ApiBaseAddress}/api/{Operation} (the method name less Async) and reads the answer with
    /// Newtonsoft. The session travels in X-Session-ID; the Admin_ calls carry the logged-on admin
    /// user in X-Admin-User-ID.
    /// </summary>
    public class PosClient : IPosClient
    {
        /// <summary>
        /// Static, so every PosClient shares one HttpClient and its connection pool. Nothing per
        /// instance is set on it: the session and admin headers go on each HttpRequestMessage
        /// instead, which keeps instances with different sessions from mixing headers. No Timeout
        /// is set here, so HttpClient's default applies.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient();
        /// <summary>
        /// Supplies ApiBaseAddress, which is read afresh on every Post.
        /// </summary>
        private readonly IAppConfiguration _appConfiguration;
        /// <summary>
        /// May be null for a client without a database; Registration then yields null, and
        /// FetchSessionID() returns null without opening a session.
        /// </summary>
        private readonly IDatabaseConfig _databaseConfig;
        /// <summary>
        /// Cache behind the Registration property. It stays null when no row was found or there is
        /// no database, so each access repeats the query until a row exists. FetchSessionID(bool)
        /// clears it and FetchSessionID(Registration) overwrites it.
        /// </summary>
        private Registration _registration;

        /// <summary>
        /// Both dependencies are stored as given; no query or request runs until a property or
        /// operation first needs one.
        /// </summary>
        public PosClient(IAppConfiguration appConfiguration, IDatabaseConfig databaseConfig)
        {
            _appConfiguration = appConfiguration;
            _databaseConfig = databaseConfig;
        }

        /// <summary>
        /// Changed only through SetSessionID, which both FetchSessionID overloads end in. While it
        /// is null, the next Post other than OpenTerminalSession opens a session first.
        /// </summary>
        public string SessionID { get; private set; }
        /// <summary>
        /// Sent only on operations whose name starts with Admin_, and only while not null.
        /// </summary>
        public int? AdminUserID { get; private set; }
        /// <summary>
        /// CompanyID, LocationID and TerminalID fall back to 0 while there is no registration, and
        /// reading any of them can trigger the database query behind Registration.
        /// </summary>
        public int CompanyID => Registration?.CompanyID ?? 0;
        public int LocationID => Registration?.LocationID ?? 0;
        public int TerminalID => Registration?.TerminalID ?? 0;
        public ClientType ClientType => ClientType.WindowsXamarinClientV2;

        /// <summary>
        /// The device's registration: the one given to FetchSessionID, else the Registrations row (none
        /// for a client without a database).
        /// </summary>
        private Registration Registration => _registration ?? (_registration = _databaseConfig?.ConnectionWithLock.Table<Registration>().FirstOrDefault());

        /// <summary>
        /// Replaces the session without a server call; passing null makes the next Post open a new
        /// session through FetchSessionID.
        /// </summary>
        public void SetSessionID(string sessionID)
        {
            SessionID = sessionID;
        }

        /// <summary>
        /// Null stops the X-Admin-User-ID header; otherwise the value is sent with every later
        /// Admin_ call until it is changed.
        /// </summary>
        public void SetAdminUserID(int? adminUserID)
        {
            AdminUserID = adminUserID;
        }

        /// <summary>
        /// The cached session, or a new one for the Registrations row; null while the device has no
        /// registration.
        /// </summary>
        public async Task<string> FetchSessionID(bool forceRefetch = false)
        {
            // Returns the held session without any request unless forceRefetch is true.
            if (SessionID != null && !forceRefetch)
                return SessionID;
            // Dropping the cache makes Registration read the first Registrations row again. A
            // registration passed earlier to FetchSessionID(Registration) is therefore replaced by
            // the stored row, or by null when there is no database or no row.
            _registration = null;
            // With no registration the method returns null and makes no request, and the calling
            // Post then goes on without a session header. The second read of Registration uses the
            // value cached by the first.
            return Registration == null ? null : await FetchSessionID(Registration);
        }

        public async Task<string> FetchSessionID(Registration registration)
        {
            // Stored before the request, so CompanyID, LocationID and TerminalID report this
            // registration even if opening the session throws.
            _registration = registration;
            // The anonymous object takes its JSON keys from the property names, giving
            // {"CompanyID":…,"LocationID":…,"TerminalID":…,"RegistrationKey":…}, and the answer is
            // read as a JSON string. No token is passed, so this request cannot be cancelled. When
            // a session was already held, as on a forced refetch, Post still sends that old ID in
            // X-Session-ID on this request.
            SetSessionID(await Post<string>("OpenTerminalSession", new { registration.CompanyID, registration.LocationID, registration.TerminalID, registration.RegistrationKey }, CancellationToken.None));
            return SessionID;
        }

        /// <summary>
        /// The single path for every operation: ensure a session, build the URL and body, add
        /// headers, send, check the status and deserialize. T decides how the body is read; for
        /// example, Post&lt;bool&gt; expects a JSON true or false.
        /// </summary>
        private async Task<T> Post<T>(string operation, object arguments, CancellationToken cancellationToken)
        {
            // OpenTerminalSession is excluded because FetchSessionID itself posts that operation;
            // without this check, a missing session would make the two methods call each other
            // without end.
            if (SessionID == null && operation != "OpenTerminalSession")
                await FetchSessionID();
            // TrimEnd('/') drops trailing slashes so the join has exactly one: a base of "X/" or
            // "X" both give "X/api/GetItems". The arguments object is serialized with default
            // settings, so new { itemID } with 5 becomes {"itemID":5}, new { } becomes {}, and
            // null members are written as null.
            var request = new HttpRequestMessage(HttpMethod.Post, _appConfiguration.ApiBaseAddress.TrimEnd('/') + "/api/" + operation)
            {
                Content = new StringContent(JsonConvert.SerializeObject(arguments), Encoding.UTF8, "application/json")
            };
            // Missing only when no registration allowed a session to be opened; the request is
            // sent anyway.
            if (SessionID != null)
                request.Headers.Add("X-Session-ID", SessionID);
            // The admin ID goes only on Admin_ operations, so ordinary calls never carry it, even
            // while an admin is set.
            if (AdminUserID != null && operation.StartsWith("Admin_"))
                request.Headers.Add("X-Admin-User-ID", AdminUserID.ToString());
            // The using block disposes the response once the body has been read.
            // ConfigureAwait(false) means the code after these awaits does not need the caller's
            // synchronization context.
            using (var response = await _httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false))
            {
                // The body is read before the status check so that the text of an error answer can
                // go into the exception.
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // Any status outside 200–299 throws ApiException with the operation name, the
                // numeric status and the raw body. A success status is not checked further, so any
                // error reported inside the body reaches the caller as data.
                if (!response.IsSuccessStatusCode)
                    throw new ApiException("The server answered " + operation + " with status " + (int)response.StatusCode + ".", (int)response.StatusCode, body);
                // The body must be JSON of type T. A Post<string> expects a quoted JSON string, so
                // a quoted "abc" yields abc, while unquoted text fails with a JsonReaderException.
                // For Post<object>, the Task-returning wrappers drop the parsed value.
                return JsonConvert.DeserializeObject<T>(body);
            }
        }

        /// <summary>
        /// Each operation has two overloads: the short one forwards CancellationToken.None, and the
        /// other passes its token on to SendAsync. The operation string is the method name without
        /// Async and forms the URL. The argument is wrapped under its parameter name, so this call
        /// sends {"itemEditData":{...}} and carries X-Admin-User-ID when one is set.
        /// </summary>
        public Task<ServerResponseData> Admin_InsertItemAsync(ItemEditData itemEditData) => Admin_InsertItemAsync(itemEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_InsertItemAsync(ItemEditData itemEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_InsertItem", new { itemEditData }, cancellationToken);
        public Task<ServerResponseData> Admin_UpdateItemAsync(ItemEditData itemEditData) => Admin_UpdateItemAsync(itemEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_UpdateItemAsync(ItemEditData itemEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_UpdateItem", new { itemEditData }, cancellationToken);
        /// <summary>
        /// A scalar argument becomes a one-member object; for example, itemID 7 is sent as
        /// {"itemID":7}.
        /// </summary>
        public Task<ServerResponseData> Admin_DeleteItemAsync(int itemID) => Admin_DeleteItemAsync(itemID, CancellationToken.None);
        public Task<ServerResponseData> Admin_DeleteItemAsync(int itemID, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_DeleteItem", new { itemID }, cancellationToken);
        /// <summary>
        /// Unlike Admin_DeleteItem, this delete sends the whole ItemEditData rather than an ID.
        /// </summary>
        public Task<ServerResponseData> Admin_DeleteComplexItemAsync(ItemEditData itemEditData) => Admin_DeleteComplexItemAsync(itemEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_DeleteComplexItemAsync(ItemEditData itemEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_DeleteComplexItem", new { itemEditData }, cancellationToken);
        /// <summary>
        /// The parameter is named data, so the body key is "data"; renaming a parameter in any of
        /// these wrappers changes the JSON the server receives.
        /// </summary>
        public Task<ServerResponseData> Admin_InsertCertificateAsync(CertificateRegistrationData data) => Admin_InsertCertificateAsync(data, CancellationToken.None);
        public Task<ServerResponseData> Admin_InsertCertificateAsync(CertificateRegistrationData data, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_InsertCertificate", new { data }, cancellationToken);
        public Task<ServerResponseData> Admin_UpdateLocationHeaderFooterAsync(LocationEditData locationEditData) => Admin_UpdateLocationHeaderFooterAsync(locationEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_UpdateLocationHeaderFooterAsync(LocationEditData locationEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_UpdateLocationHeaderFooter", new { locationEditData }, cancellationToken);
        public Task<ServerResponseData> Admin_UpdateUserAsync(UserEditData userEditData) => Admin_UpdateUserAsync(userEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_UpdateUserAsync(UserEditData userEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_UpdateUser", new { userEditData }, cancellationToken);
        public Task<ServerResponseData> Admin_InsertUserAsync(UserEditData userEditData) => Admin_InsertUserAsync(userEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_InsertUserAsync(UserEditData userEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_InsertUser", new { userEditData }, cancellationToken);
        public Task<ServerResponseData> Admin_DeleteUserAsync(int userID) => Admin_DeleteUserAsync(userID, CancellationToken.None);
        public Task<ServerResponseData> Admin_DeleteUserAsync(int userID, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_DeleteUser", new { userID }, cancellationToken);
        public Task<ServerResponseData> Admin_UpdateTagAsync(TagEditData tagEditData) => Admin_UpdateTagAsync(tagEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_UpdateTagAsync(TagEditData tagEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_UpdateTag", new { tagEditData }, cancellationToken);
        public Task<ServerResponseData> Admin_InsertTagAsync(TagEditData tagEditData) => Admin_InsertTagAsync(tagEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_InsertTagAsync(TagEditData tagEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_InsertTag", new { tagEditData }, cancellationToken);
        public Task<ServerResponseData> Admin_DeleteTagAsync(int tagID) => Admin_DeleteTagAsync(tagID, CancellationToken.None);
        public Task<ServerResponseData> Admin_DeleteTagAsync(int tagID, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_DeleteTag", new { tagID }, cancellationToken);
        /// <summary>
        /// fiscalizeQuotations is an int?; when null it is written as "fiscalizeQuotations":null,
        /// because the anonymous object has no NullValueHandling setting.
        /// </summary>
        public Task<ServerResponseData> Admin_InsertCompanySettingsAsync(CompanySettingEditData companySettingEditData, int? fiscalizeQuotations) => Admin_InsertCompanySettingsAsync(companySettingEditData, fiscalizeQuotations, CancellationToken.None);
        public Task<ServerResponseData> Admin_InsertCompanySettingsAsync(CompanySettingEditData companySettingEditData, int? fiscalizeQuotations, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_InsertCompanySettings", new { companySettingEditData, fiscalizeQuotations }, cancellationToken);
        public Task<ServerResponseData> Admin_UpdateCompanySettingsAsync(CompanySettingEditData companySettingEditData, int? fiscalizeQuotations) => Admin_UpdateCompanySettingsAsync(companySettingEditData, fiscalizeQuotations, CancellationToken.None);
        public Task<ServerResponseData> Admin_UpdateCompanySettingsAsync(CompanySettingEditData companySettingEditData, int? fiscalizeQuotations, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_UpdateCompanySettings", new { companySettingEditData, fiscalizeQuotations }, cancellationToken);
        public Task<ServerResponseData> Admin_InsertRenewedSubscriptionAsync(SubscriptionRenewEditData subscriptionRenewEditData) => Admin_InsertRenewedSubscriptionAsync(subscriptionRenewEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_InsertRenewedSubscriptionAsync(SubscriptionRenewEditData subscriptionRenewEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_InsertRenewedSubscription", new { subscriptionRenewEditData }, cancellationToken);
        /// <summary>
        /// Operations without arguments still POST a body, the empty object {}.
        /// </summary>
        public Task<ICollection<SubscriptionNewListInfo>> GetAllSubscriptionsAsync() => GetAllSubscriptionsAsync(CancellationToken.None);
        public Task<ICollection<SubscriptionNewListInfo>> GetAllSubscriptionsAsync(CancellationToken cancellationToken) => Post<ICollection<SubscriptionNewListInfo>>("GetAllSubscriptions", new { }, cancellationToken);
        public Task<ICollection<CertificateInfo_v2>> GetCertificateListAsync() => GetCertificateListAsync(CancellationToken.None);
        public Task<ICollection<CertificateInfo_v2>> GetCertificateListAsync(CancellationToken cancellationToken) => Post<ICollection<CertificateInfo_v2>>("GetCertificateList", new { }, cancellationToken);
        public Task<ICollection<UserLocationEditData_v2>> GetUsersLocationsAsync() => GetUsersLocationsAsync(CancellationToken.None);
        public Task<ICollection<UserLocationEditData_v2>> GetUsersLocationsAsync(CancellationToken cancellationToken) => Post<ICollection<UserLocationEditData_v2>>("GetUsersLocations", new { }, cancellationToken);
        /// <summary>
        /// Sends only {}; the session header is the request's only other input.
        /// </summary>
        public Task<ICollection<LocationEditData>> GetLocationsByCompanyIDAsync() => GetLocationsByCompanyIDAsync(CancellationToken.None);
        public Task<ICollection<LocationEditData>> GetLocationsByCompanyIDAsync(CancellationToken cancellationToken) => Post<ICollection<LocationEditData>>("GetLocationsByCompanyID", new { }, cancellationToken);
        public Task<ICollection<LookupData>> GetItemCategoriesAsync() => GetItemCategoriesAsync(CancellationToken.None);
        public Task<ICollection<LookupData>> GetItemCategoriesAsync(CancellationToken cancellationToken) => Post<ICollection<LookupData>>("GetItemCategories", new { }, cancellationToken);
        /// <summary>
        /// The _v2 suffix is part of the operation name, so this posts to api/GetItemCategories_v2,
        /// while GetItemCategoriesAsync posts to api/GetItemCategories.
        /// </summary>
        public Task<ICollection<ItemCategoryInfoData_v2>> GetItemCategories_v2Async() => GetItemCategories_v2Async(CancellationToken.None);
        public Task<ICollection<ItemCategoryInfoData_v2>> GetItemCategories_v2Async(CancellationToken cancellationToken) => Post<ICollection<ItemCategoryInfoData_v2>>("GetItemCategories_v2", new { }, cancellationToken);
        public Task<ICollection<UnitOfMeasureInfoData>> GetUnitsOfMeasureAsync() => GetUnitsOfMeasureAsync(CancellationToken.None);
        public Task<ICollection<UnitOfMeasureInfoData>> GetUnitsOfMeasureAsync(CancellationToken cancellationToken) => Post<ICollection<UnitOfMeasureInfoData>>("GetUnitsOfMeasure", new { }, cancellationToken);
        /// <summary>
        /// Both unit-of-measure operations read into the same UnitOfMeasureInfoData type.
        /// </summary>
        public Task<ICollection<UnitOfMeasureInfoData>> GetUnitsOfMeasure_v2Async() => GetUnitsOfMeasure_v2Async(CancellationToken.None);
        public Task<ICollection<UnitOfMeasureInfoData>> GetUnitsOfMeasure_v2Async(CancellationToken cancellationToken) => Post<ICollection<UnitOfMeasureInfoData>>("GetUnitsOfMeasure_v2", new { }, cancellationToken);
        public Task<ICollection<ItemInfoData>> GetItemsAsync() => GetItemsAsync(CancellationToken.None);
        public Task<ICollection<ItemInfoData>> GetItemsAsync(CancellationToken cancellationToken) => Post<ICollection<ItemInfoData>>("GetItems", new { }, cancellationToken);
        public Task<ICollection<ItemInfoData_v2>> GetItemsAndMaterialsAsync() => GetItemsAndMaterialsAsync(CancellationToken.None);
        public Task<ICollection<ItemInfoData_v2>> GetItemsAndMaterialsAsync(CancellationToken cancellationToken) => Post<ICollection<ItemInfoData_v2>>("GetItemsAndMaterials", new { }, cancellationToken);
        public Task<ICollection<ItemPartInfoData>> GetItemPartsAsync() => GetItemPartsAsync(CancellationToken.None);
        public Task<ICollection<ItemPartInfoData>> GetItemPartsAsync(CancellationToken cancellationToken) => Post<ICollection<ItemPartInfoData>>("GetItemParts", new { }, cancellationToken);
        public Task<CompanyEditData> GetCompanyAsync() => GetCompanyAsync(CancellationToken.None);
        public Task<CompanyEditData> GetCompanyAsync(CancellationToken cancellationToken) => Post<CompanyEditData>("GetCompany", new { }, cancellationToken);
        /// <summary>
        /// Reads LocationInfoData, so each location arrives with its Terminals list;
        /// GetTerminalsAsync fetches the terminals of one location on their own.
        /// </summary>
        public Task<ICollection<LocationInfoData>> GetLocationsAsync() => GetLocationsAsync(CancellationToken.None);
        public Task<ICollection<LocationInfoData>> GetLocationsAsync(CancellationToken cancellationToken) => Post<ICollection<LocationInfoData>>("GetLocations", new { }, cancellationToken);
        public Task<ICollection<TerminalEditData>> GetTerminalsAsync(int locationID) => GetTerminalsAsync(locationID, CancellationToken.None);
        public Task<ICollection<TerminalEditData>> GetTerminalsAsync(int locationID, CancellationToken cancellationToken) => Post<ICollection<TerminalEditData>>("GetTerminals", new { locationID }, cancellationToken);
        public Task<ICollection<UserInfoData>> GetUsersAsync(int locationID) => GetUsersAsync(locationID, CancellationToken.None);
        public Task<ICollection<UserInfoData>> GetUsersAsync(int locationID, CancellationToken cancellationToken) => Post<ICollection<UserInfoData>>("GetUsers", new { locationID }, cancellationToken);
        public Task<ICollection<UserEditData>> GetUsers_v2Async() => GetUsers_v2Async(CancellationToken.None);
        public Task<ICollection<UserEditData>> GetUsers_v2Async(CancellationToken cancellationToken) => Post<ICollection<UserEditData>>("GetUsers_v2", new { }, cancellationToken);
        public Task<ICollection<VersionInfoData>> GetTableVersionsAsync() => GetTableVersionsAsync(CancellationToken.None);
        public Task<ICollection<VersionInfoData>> GetTableVersionsAsync(CancellationToken cancellationToken) => Post<ICollection<VersionInfoData>>("GetTableVersions", new { }, cancellationToken);
        /// <summary>
        /// Four scalars become one object,
        /// {"locationID":…,"terminalID":…,"clientID":…,"platformInfo":…}. Like every call here, it
        /// first tries to open a session when none is held, so on a device with no registration it
        /// goes out without X-Session-ID.
        /// </summary>
        public Task<RegisterClientData> RegisterExistingTerminalAsync(int locationID, int terminalID, int clientID, string platformInfo) => RegisterExistingTerminalAsync(locationID, terminalID, clientID, platformInfo, CancellationToken.None);
        public Task<RegisterClientData> RegisterExistingTerminalAsync(int locationID, int terminalID, int clientID, string platformInfo, CancellationToken cancellationToken) => Post<RegisterClientData>("RegisterExistingTerminal", new { locationID, terminalID, clientID, platformInfo }, cancellationToken);
        /// <summary>
        /// The result is read as a JSON string, so the server's answer must be a quoted string
        /// value.
        /// </summary>
        public Task<string> InsertInvoiceAsync(InsertInvoiceModel model) => InsertInvoiceAsync(model, CancellationToken.None);
        public Task<string> InsertInvoiceAsync(InsertInvoiceModel model, CancellationToken cancellationToken) => Post<string>("InsertInvoice", new { model }, cancellationToken);
        public Task<string> InsertQuotationAsync(InsertQuotationModel model) => InsertQuotationAsync(model, CancellationToken.None);
        public Task<string> InsertQuotationAsync(InsertQuotationModel model, CancellationToken cancellationToken) => Post<string>("InsertQuotation", new { model }, cancellationToken);
        public Task<ClientV2QuotationListData> GetQuotationsByPageAsync(GetInvoicesByPageModel model) => GetQuotationsByPageAsync(model, CancellationToken.None);
        public Task<ClientV2QuotationListData> GetQuotationsByPageAsync(GetInvoicesByPageModel model, CancellationToken cancellationToken) => Post<ClientV2QuotationListData>("GetQuotationsByPage", new { model }, cancellationToken);
        /// <summary>
        /// Returns the int the server sends; a non-numeric body makes deserialization throw.
        /// </summary>
        public Task<int> CloseTerminalAsync(int userID) => CloseTerminalAsync(userID, CancellationToken.None);
        public Task<int> CloseTerminalAsync(int userID, CancellationToken cancellationToken) => Post<int>("CloseTerminal", new { userID }, cancellationToken);
        public Task<ICollection<TaxGroupInfoData>> GetTaxesAsync() => GetTaxesAsync(CancellationToken.None);
        public Task<ICollection<TaxGroupInfoData>> GetTaxesAsync(CancellationToken cancellationToken) => Post<ICollection<TaxGroupInfoData>>("GetTaxes", new { }, cancellationToken);
        public Task<ICollection<TagInfoData>> GetTagsAsync() => GetTagsAsync(CancellationToken.None);
        public Task<ICollection<TagInfoData>> GetTagsAsync(CancellationToken cancellationToken) => Post<ICollection<TagInfoData>>("GetTags", new { }, cancellationToken);
        public Task<ICollection<QuotationCounterData>> GetQuotationCountersAsync() => GetQuotationCountersAsync(CancellationToken.None);
        public Task<ICollection<QuotationCounterData>> GetQuotationCountersAsync(CancellationToken cancellationToken) => Post<ICollection<QuotationCounterData>>("GetQuotationCounters", new { }, cancellationToken);
        /// <summary>
        /// The operation string is "GetInovoiceCounters" as written, and the URL is built from this
        /// exact text.
        /// </summary>
        public Task<ICollection<InvoiceCounterData>> GetInovoiceCountersAsync() => GetInovoiceCountersAsync(CancellationToken.None);
        public Task<ICollection<InvoiceCounterData>> GetInovoiceCountersAsync(CancellationToken cancellationToken) => Post<ICollection<InvoiceCounterData>>("GetInovoiceCounters", new { }, cancellationToken);
        /// <summary>
        /// Either argument may be null and is then sent as a JSON null member.
        /// </summary>
        public Task<TerminalClosureSummaryData> GetTerminalClosureSummaryAsync(int? closureID, DateTimeOffset? closureTime) => GetTerminalClosureSummaryAsync(closureID, closureTime, CancellationToken.None);
        public Task<TerminalClosureSummaryData> GetTerminalClosureSummaryAsync(int? closureID, DateTimeOffset? closureTime, CancellationToken cancellationToken) => Post<TerminalClosureSummaryData>("GetTerminalClosureSummary", new { closureID, closureTime }, cancellationToken);
        /// <summary>
        /// Newtonsoft writes DateTimeOffset values as ISO 8601 text with their offset, so the
        /// server receives whatever offset the caller's values carry.
        /// </summary>
        public Task<ICollection<SaleSummaryByDaysInfoData>> GetSaleSummaryByDaysAsync(DateTimeOffset startDate, DateTimeOffset endDate) => GetSaleSummaryByDaysAsync(startDate, endDate, CancellationToken.None);
        public Task<ICollection<SaleSummaryByDaysInfoData>> GetSaleSummaryByDaysAsync(DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken) => Post<ICollection<SaleSummaryByDaysInfoData>>("GetSaleSummaryByDays", new { startDate, endDate }, cancellationToken);
        public Task<ICollection<SaleSummaryByItemsInfoData>> GetSaleSummaryByItemsAsync(DateTimeOffset startDate, DateTimeOffset endDate) => GetSaleSummaryByItemsAsync(startDate, endDate, CancellationToken.None);
        public Task<ICollection<SaleSummaryByItemsInfoData>> GetSaleSummaryByItemsAsync(DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken) => Post<ICollection<SaleSummaryByItemsInfoData>>("GetSaleSummaryByItems", new { startDate, endDate }, cancellationToken);
        /// <summary>
        /// A null filter is sent as {"filter":null}.
        /// </summary>
        public Task<ICollection<CustomerInfoData>> GetCustomersAsync(string filter) => GetCustomersAsync(filter, CancellationToken.None);
        public Task<ICollection<CustomerInfoData>> GetCustomersAsync(string filter, CancellationToken cancellationToken) => Post<ICollection<CustomerInfoData>>("GetCustomers", new { filter }, cancellationToken);
        public Task<ICollection<InventoryStatusInfoData>> GetInventoryStatusAsync() => GetInventoryStatusAsync(CancellationToken.None);
        public Task<ICollection<InventoryStatusInfoData>> GetInventoryStatusAsync(CancellationToken cancellationToken) => Post<ICollection<InventoryStatusInfoData>>("GetInventoryStatus", new { }, cancellationToken);
        public Task<ICollection<InventoryItemInfoData>> GetTerminalClosureInventoryInfoAsync(int closureID) => GetTerminalClosureInventoryInfoAsync(closureID, CancellationToken.None);
        public Task<ICollection<InventoryItemInfoData>> GetTerminalClosureInventoryInfoAsync(int closureID, CancellationToken cancellationToken) => Post<ICollection<InventoryItemInfoData>>("GetTerminalClosureInventoryInfo", new { closureID }, cancellationToken);
        public Task<ICollection<TerminalClosureInfoData>> GetTerminalClosuresListAsync(DateTimeOffset startDate, DateTimeOffset endDate) => GetTerminalClosuresListAsync(startDate, endDate, CancellationToken.None);
        public Task<ICollection<TerminalClosureInfoData>> GetTerminalClosuresListAsync(DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken) => Post<ICollection<TerminalClosureInfoData>>("GetTerminalClosuresList", new { startDate, endDate }, cancellationToken);
        public Task<InvoiceEditData> GetInvoiceAsync(long id) => GetInvoiceAsync(id, CancellationToken.None);
        public Task<InvoiceEditData> GetInvoiceAsync(long id, CancellationToken cancellationToken) => Post<InvoiceEditData>("GetInvoice", new { id }, cancellationToken);
        public Task<QuotationEditData> GetQuotationAsync(long id) => GetQuotationAsync(id, CancellationToken.None);
        public Task<QuotationEditData> GetQuotationAsync(long id, CancellationToken cancellationToken) => Post<QuotationEditData>("GetQuotation", new { id }, cancellationToken);
        /// <summary>
        /// Post&lt;object&gt; is awaited only for completion: the body is parsed and dropped, and a
        /// failure status still throws ApiException.
        /// </summary>
        public Task StornoQuotationAsync(int id, int userID) => StornoQuotationAsync(id, userID, CancellationToken.None);
        public Task StornoQuotationAsync(int id, int userID, CancellationToken cancellationToken) => Post<object>("StornoQuotation", new { id, userID }, cancellationToken);
        public Task<QuotationInfoData> GetQuotationInfoDataAsync(long id) => GetQuotationInfoDataAsync(id, CancellationToken.None);
        public Task<QuotationInfoData> GetQuotationInfoDataAsync(long id, CancellationToken cancellationToken) => Post<QuotationInfoData>("GetQuotationInfoData", new { id }, cancellationToken);
        /// <summary>
        /// All four arguments are plain numbers placed in the body under their parameter names; no
        /// range is checked here.
        /// </summary>
        public Task<PrintableInvoiceData> GetInvoicePrintableAsync(long id, int printFormatID, int posLineWidth, int posInvoiceType) => GetInvoicePrintableAsync(id, printFormatID, posLineWidth, posInvoiceType, CancellationToken.None);
        public Task<PrintableInvoiceData> GetInvoicePrintableAsync(long id, int printFormatID, int posLineWidth, int posInvoiceType, CancellationToken cancellationToken) => Post<PrintableInvoiceData>("GetInvoicePrintable", new { id, printFormatID, posLineWidth, posInvoiceType }, cancellationToken);
        public Task<ICollection<Models.InvoiceListData>> GetInvoicesAsync(GetInvoicesModel model) => GetInvoicesAsync(model, CancellationToken.None);
        public Task<ICollection<Models.InvoiceListData>> GetInvoicesAsync(GetInvoicesModel model, CancellationToken cancellationToken) => Post<ICollection<Models.InvoiceListData>>("GetInvoices", new { model }, cancellationToken);
        /// <summary>
        /// Two paging operations share GetInvoicesByPageModel but read different wrappers:
        /// GetInvoicesByPage2 fills ServerPagedInvoiceListData with Models.InvoiceListData rows,
        /// and GetInvoicesByPage fills ClientV2ServerPagedInvoiceListData.
        /// </summary>
        public Task<ServerPagedInvoiceListData> GetInvoicesByPage2Async(GetInvoicesByPageModel model) => GetInvoicesByPage2Async(model, CancellationToken.None);
        public Task<ServerPagedInvoiceListData> GetInvoicesByPage2Async(GetInvoicesByPageModel model, CancellationToken cancellationToken) => Post<ServerPagedInvoiceListData>("GetInvoicesByPage2", new { model }, cancellationToken);
        public Task<ClientV2ServerPagedInvoiceListData> GetInvoicesByPageAsync(GetInvoicesByPageModel model) => GetInvoicesByPageAsync(model, CancellationToken.None);
        public Task<ClientV2ServerPagedInvoiceListData> GetInvoicesByPageAsync(GetInvoicesByPageModel model, CancellationToken cancellationToken) => Post<ClientV2ServerPagedInvoiceListData>("GetInvoicesByPage", new { model }, cancellationToken);
        /// <summary>
        /// The body must be a JSON date string, which Newtonsoft parses into a DateTimeOffset that
        /// keeps the server's offset.
        /// </summary>
        public Task<DateTimeOffset> GetServerTimeWithOffsetAsync() => GetServerTimeWithOffsetAsync(CancellationToken.None);
        public Task<DateTimeOffset> GetServerTimeWithOffsetAsync(CancellationToken cancellationToken) => Post<DateTimeOffset>("GetServerTimeWithOffset", new { }, cancellationToken);
        public Task<ICollection<LookupData>> GetCreditCardsAsync() => GetCreditCardsAsync(CancellationToken.None);
        public Task<ICollection<LookupData>> GetCreditCardsAsync(CancellationToken cancellationToken) => Post<ICollection<LookupData>>("GetCreditCards", new { }, cancellationToken);
        public Task<CompanySettingEditData> GetCompanySettingsAsync() => GetCompanySettingsAsync(CancellationToken.None);
        public Task<CompanySettingEditData> GetCompanySettingsAsync(CancellationToken cancellationToken) => Post<CompanySettingEditData>("GetCompanySettings", new { }, cancellationToken);
        /// <summary>
        /// Logging uses the same Post path, so a failed log request throws ApiException to the
        /// caller, and a missing session is opened first.
        /// </summary>
        public Task LogAsync(ClientLogReq model) => LogAsync(model, CancellationToken.None);
        public Task LogAsync(ClientLogReq model, CancellationToken cancellationToken) => Post<object>("Log", new { model }, cancellationToken);
        /// <summary>
        /// The JSON key is "oIB", taken from the parameter name as it stands.
        /// </summary>
        public Task<bool> IsCompanyAlreadyRegisteredAsync(string oIB) => IsCompanyAlreadyRegisteredAsync(oIB, CancellationToken.None);
        public Task<bool> IsCompanyAlreadyRegisteredAsync(string oIB, CancellationToken cancellationToken) => Post<bool>("IsCompanyAlreadyRegistered", new { oIB }, cancellationToken);
        public Task<CustomerEditData> InsertOrUpdateCustomerAsync(CustomerEditData customer) => InsertOrUpdateCustomerAsync(customer, CancellationToken.None);
        public Task<CustomerEditData> InsertOrUpdateCustomerAsync(CustomerEditData customer, CancellationToken cancellationToken) => Post<CustomerEditData>("InsertOrUpdateCustomer", new { customer }, cancellationToken);
        public Task<ICollection<SpecialOfferEditData>> GetSpecialOffersAsync() => GetSpecialOffersAsync(CancellationToken.None);
        public Task<ICollection<SpecialOfferEditData>> GetSpecialOffersAsync(CancellationToken cancellationToken) => Post<ICollection<SpecialOfferEditData>>("GetSpecialOffers", new { }, cancellationToken);
        /// <summary>
        /// The credentials travel in the JSON body. Post still tries to open a terminal session
        /// first when none is held, so a device without a registration logs in without
        /// X-Session-ID.
        /// </summary>
        public Task<LoginInfoData> LoginExtendedAsync(string oIB, string username, string password, string applicationVersion, string operatingSystem) => LoginExtendedAsync(oIB, username, password, applicationVersion, operatingSystem, CancellationToken.None);
        public Task<LoginInfoData> LoginExtendedAsync(string oIB, string username, string password, string applicationVersion, string operatingSystem, CancellationToken cancellationToken) => Post<LoginInfoData>("LoginExtended", new { oIB, username, password, applicationVersion, operatingSystem }, cancellationToken);
        public Task<bool> LoginCheckAsync(string oIB, string username, string password) => LoginCheckAsync(oIB, username, password, CancellationToken.None);
        public Task<bool> LoginCheckAsync(string oIB, string username, string password, CancellationToken cancellationToken) => Post<bool>("LoginCheck", new { oIB, username, password }, cancellationToken);
        public Task<bool> IsTerminalArchivedAsync(int terminalID) => IsTerminalArchivedAsync(terminalID, CancellationToken.None);
        public Task<bool> IsTerminalArchivedAsync(int terminalID, CancellationToken cancellationToken) => Post<bool>("IsTerminalArchived", new { terminalID }, cancellationToken);
        public Task<PaginationResultWrapperOfItemInfoData> GetItemsPagedAsync(int pageNumber, int pageSize) => GetItemsPagedAsync(pageNumber, pageSize, CancellationToken.None);
        public Task<PaginationResultWrapperOfItemInfoData> GetItemsPagedAsync(int pageNumber, int pageSize, CancellationToken cancellationToken) => Post<PaginationResultWrapperOfItemInfoData>("GetItemsPaged", new { pageNumber, pageSize }, cancellationToken);
        public Task<PaginationResultWrapperOfItemInfoData_v2> GetItemsAndMaterialsPagedAsync(int pageNumber, int pageSize) => GetItemsAndMaterialsPagedAsync(pageNumber, pageSize, CancellationToken.None);
        public Task<PaginationResultWrapperOfItemInfoData_v2> GetItemsAndMaterialsPagedAsync(int pageNumber, int pageSize, CancellationToken cancellationToken) => Post<PaginationResultWrapperOfItemInfoData_v2>("GetItemsAndMaterialsPaged", new { pageNumber, pageSize }, cancellationToken);
        public Task<PaginationResultWrapperOfInventoryStatusInfoData> GetInventoryStatusPagedAsync(int pageNumber, int pageSize) => GetInventoryStatusPagedAsync(pageNumber, pageSize, CancellationToken.None);
        public Task<PaginationResultWrapperOfInventoryStatusInfoData> GetInventoryStatusPagedAsync(int pageNumber, int pageSize, CancellationToken cancellationToken) => Post<PaginationResultWrapperOfInventoryStatusInfoData>("GetInventoryStatusPaged", new { pageNumber, pageSize }, cancellationToken);
        public Task<PaginationResultWrapperOfTerminalClosureInfoData> GetTerminalClosuresListPagedAsync(DateTimeOffset startDate, DateTimeOffset endDate, int pageNumber, int pageSize) => GetTerminalClosuresListPagedAsync(startDate, endDate, pageNumber, pageSize, CancellationToken.None);
        public Task<PaginationResultWrapperOfTerminalClosureInfoData> GetTerminalClosuresListPagedAsync(DateTimeOffset startDate, DateTimeOffset endDate, int pageNumber, int pageSize, CancellationToken cancellationToken) => Post<PaginationResultWrapperOfTerminalClosureInfoData>("GetTerminalClosuresListPaged", new { startDate, endDate, pageNumber, pageSize }, cancellationToken);
        public Task<PaginationResultWrapperOfSaleSummaryByItemsInfoData> GetSaleSummaryByItemsPagedAsync(DateTimeOffset startDate, DateTimeOffset endDate, int pageNumber, int pageSize) => GetSaleSummaryByItemsPagedAsync(startDate, endDate, pageNumber, pageSize, CancellationToken.None);
        public Task<PaginationResultWrapperOfSaleSummaryByItemsInfoData> GetSaleSummaryByItemsPagedAsync(DateTimeOffset startDate, DateTimeOffset endDate, int pageNumber, int pageSize, CancellationToken cancellationToken) => Post<PaginationResultWrapperOfSaleSummaryByItemsInfoData>("GetSaleSummaryByItemsPaged", new { startDate, endDate, pageNumber, pageSize }, cancellationToken);
        /// <summary>
        /// Newtonsoft reads a byte[] from a base64 JSON string, so the logo must arrive encoded
        /// that way.
        /// </summary>
        public Task<byte[]> GetCompanyPrintableLogoAsync(int printFormatID) => GetCompanyPrintableLogoAsync(printFormatID, CancellationToken.None);
        public Task<byte[]> GetCompanyPrintableLogoAsync(int printFormatID, CancellationToken cancellationToken) => Post<byte[]>("GetCompanyPrintableLogo", new { printFormatID }, cancellationToken);
        public Task<ICollection<NotificationInfoData>> GetActiveNotificationsAsync(int platformID, string platformVersion) => GetActiveNotificationsAsync(platformID, platformVersion, CancellationToken.None);
        public Task<ICollection<NotificationInfoData>> GetActiveNotificationsAsync(int platformID, string platformVersion, CancellationToken cancellationToken) => Post<ICollection<NotificationInfoData>>("GetActiveNotifications", new { platformID, platformVersion }, cancellationToken);
        public Task<ICollection<SimplifiedTaxRecapitulationInfoData>> GetSimplifiedTaxRecapitulationAsync(DateTimeOffset startDate, DateTimeOffset endDate) => GetSimplifiedTaxRecapitulationAsync(startDate, endDate, CancellationToken.None);
        public Task<ICollection<SimplifiedTaxRecapitulationInfoData>> GetSimplifiedTaxRecapitulationAsync(DateTimeOffset startDate, DateTimeOffset endDate, CancellationToken cancellationToken) => Post<ICollection<SimplifiedTaxRecapitulationInfoData>>("GetSimplifiedTaxRecapitulation", new { startDate, endDate }, cancellationToken);
        public Task<ClientRegistrationInfoData> RegistrationAndSetupAsync(RegistrationAndSetupData data) => RegistrationAndSetupAsync(data, CancellationToken.None);
        public Task<ClientRegistrationInfoData> RegistrationAndSetupAsync(RegistrationAndSetupData data, CancellationToken cancellationToken) => Post<ClientRegistrationInfoData>("RegistrationAndSetup", new { data }, cancellationToken);
        public Task<RegistrationLookupsAndInfo> GetRegistrationLookupsAndInfoAsync() => GetRegistrationLookupsAndInfoAsync(CancellationToken.None);
        public Task<RegistrationLookupsAndInfo> GetRegistrationLookupsAndInfoAsync(CancellationToken cancellationToken) => Post<RegistrationLookupsAndInfo>("GetRegistrationLookupsAndInfo", new { }, cancellationToken);
        public Task<CertificateInfo> GetCertificateInfoAsync() => GetCertificateInfoAsync(CancellationToken.None);
        public Task<CertificateInfo> GetCertificateInfoAsync(CancellationToken cancellationToken) => Post<CertificateInfo>("GetCertificateInfo", new { }, cancellationToken);
        public Task<bool> IsCompanyRegistrationConfirmedAsync(int companyID) => IsCompanyRegistrationConfirmedAsync(companyID, CancellationToken.None);
        public Task<bool> IsCompanyRegistrationConfirmedAsync(int companyID, CancellationToken cancellationToken) => Post<bool>("IsCompanyRegistrationConfirmed", new { companyID }, cancellationToken);
        public Task SendConfirmationEmailsAsync(int companyID) => SendConfirmationEmailsAsync(companyID, CancellationToken.None);
        public Task SendConfirmationEmailsAsync(int companyID, CancellationToken cancellationToken) => Post<object>("SendConfirmationEmails", new { companyID }, cancellationToken);
        /// <summary>
        /// The underscore names become keys verbatim, e.g. {"payment_code":…}, and each PayCek
        /// string result must arrive as a quoted JSON string.
        /// </summary>
        public Task<string> PayCekCancelPaymentAsync(string payment_code) => PayCekCancelPaymentAsync(payment_code, CancellationToken.None);
        public Task<string> PayCekCancelPaymentAsync(string payment_code, CancellationToken cancellationToken) => Post<string>("PayCekCancelPayment", new { payment_code }, cancellationToken);
        public Task<string> PayCekGetPaymentInfoAsync(string payment_code) => PayCekGetPaymentInfoAsync(payment_code, CancellationToken.None);
        public Task<string> PayCekGetPaymentInfoAsync(string payment_code, CancellationToken cancellationToken) => Post<string>("PayCekGetPaymentInfo", new { payment_code }, cancellationToken);
        public Task<string> PayCekGetProfileInfoAsync(string profile_code) => PayCekGetProfileInfoAsync(profile_code, CancellationToken.None);
        public Task<string> PayCekGetProfileInfoAsync(string profile_code, CancellationToken cancellationToken) => Post<string>("PayCekGetProfileInfo", new { profile_code }, cancellationToken);
        /// <summary>
        /// Both the request and the result are typed objects, unlike the string results of the
        /// other PayCek operations.
        /// </summary>
        public Task<OpenPaymentResultData> PayCekOpenPaymentAsync(OpenPaymentData data) => PayCekOpenPaymentAsync(data, CancellationToken.None);
        public Task<OpenPaymentResultData> PayCekOpenPaymentAsync(OpenPaymentData data, CancellationToken cancellationToken) => Post<OpenPaymentResultData>("PayCekOpenPayment", new { data }, cancellationToken);
        public Task<ICollection<LocationInfoData>> GetDemoLocationListAsync() => GetDemoLocationListAsync(CancellationToken.None);
        public Task<ICollection<LocationInfoData>> GetDemoLocationListAsync(CancellationToken cancellationToken) => Post<ICollection<LocationInfoData>>("GetDemoLocationList", new { }, cancellationToken);
        /// <summary>
        /// Same shape as RegisterExistingTerminalAsync without terminalID, and it also returns
        /// RegisterClientData.
        /// </summary>
        public Task<RegisterClientData> RequestNewDemoCompanyRegistrationAsync(int locationID, int clientID, string platformInfo) => RequestNewDemoCompanyRegistrationAsync(locationID, clientID, platformInfo, CancellationToken.None);
        public Task<RegisterClientData> RequestNewDemoCompanyRegistrationAsync(int locationID, int clientID, string platformInfo, CancellationToken cancellationToken) => Post<RegisterClientData>("RequestNewDemoCompanyRegistration", new { locationID, clientID, platformInfo }, cancellationToken);
        public Task<AssignedSubscriptionsSummaryData> GetSubscriptionSummaryForTerminalAsync() => GetSubscriptionSummaryForTerminalAsync(CancellationToken.None);
        public Task<AssignedSubscriptionsSummaryData> GetSubscriptionSummaryForTerminalAsync(CancellationToken cancellationToken) => Post<AssignedSubscriptionsSummaryData>("GetSubscriptionSummaryForTerminal", new { }, cancellationToken);
        public Task SaveClientConfigurationAsync(ClientConfigurationEditData clientConfiguration) => SaveClientConfigurationAsync(clientConfiguration, CancellationToken.None);
        public Task SaveClientConfigurationAsync(ClientConfigurationEditData clientConfiguration, CancellationToken cancellationToken) => Post<object>("SaveClientConfiguration", new { clientConfiguration }, cancellationToken);
        /// <summary>
        /// clientID may be null and is then sent as null.
        /// </summary>
        public Task<ClientConfigurationEditData> GetLastClientConfigurationAsync(int? clientID) => GetLastClientConfigurationAsync(clientID, CancellationToken.None);
        public Task<ClientConfigurationEditData> GetLastClientConfigurationAsync(int? clientID, CancellationToken cancellationToken) => Post<ClientConfigurationEditData>("GetLastClientConfiguration", new { clientID }, cancellationToken);
        /// <summary>
        /// reportName and both date bounds go in the body, and the answer is read into PdfReport.
        /// </summary>
        public Task<PdfReport> GetPdfReportAsync(string reportName, DateTimeOffset dateFrom, DateTimeOffset dateTo) => GetPdfReportAsync(reportName, dateFrom, dateTo, CancellationToken.None);
        public Task<PdfReport> GetPdfReportAsync(string reportName, DateTimeOffset dateFrom, DateTimeOffset dateTo, CancellationToken cancellationToken) => Post<PdfReport>("GetPdfReport", new { reportName, dateFrom, dateTo }, cancellationToken);
        /// <summary>
        /// numberOfTerminals is sent as given; no range is checked here.
        /// </summary>
        public Task<ICollection<LookupInfo>> GetSubscriptionDurationsAndPricesAsync(int numberOfTerminals) => GetSubscriptionDurationsAndPricesAsync(numberOfTerminals, CancellationToken.None);
        public Task<ICollection<LookupInfo>> GetSubscriptionDurationsAndPricesAsync(int numberOfTerminals, CancellationToken cancellationToken) => Post<ICollection<LookupInfo>>("GetSubscriptionDurationsAndPrices", new { numberOfTerminals }, cancellationToken);
        public Task<SubscriptionNewInfoData> GetSubscriptionNewAsync(int subscriptionID) => GetSubscriptionNewAsync(subscriptionID, CancellationToken.None);
        public Task<SubscriptionNewInfoData> GetSubscriptionNewAsync(int subscriptionID, CancellationToken cancellationToken) => Post<SubscriptionNewInfoData>("GetSubscriptionNew", new { subscriptionID }, cancellationToken);
        /// <summary>
        /// The item-category and unit-of-measure Admin_ calls follow the item ones: insert and
        /// update send the whole edit object, delete sends only its ID, and all of them carry
        /// X-Admin-User-ID when one is set.
        /// </summary>
        public Task<ServerResponseData> Admin_InsertItemCategoryAsync(ItemCategoryEditData itemCategoryEditData) => Admin_InsertItemCategoryAsync(itemCategoryEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_InsertItemCategoryAsync(ItemCategoryEditData itemCategoryEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_InsertItemCategory", new { itemCategoryEditData }, cancellationToken);
        public Task<ServerResponseData> Admin_UpdateItemCategoryAsync(ItemCategoryEditData itemCategoryEditData) => Admin_UpdateItemCategoryAsync(itemCategoryEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_UpdateItemCategoryAsync(ItemCategoryEditData itemCategoryEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_UpdateItemCategory", new { itemCategoryEditData }, cancellationToken);
        public Task<ServerResponseData> Admin_DeleteItemCategoryAsync(int itemCategoryID) => Admin_DeleteItemCategoryAsync(itemCategoryID, CancellationToken.None);
        public Task<ServerResponseData> Admin_DeleteItemCategoryAsync(int itemCategoryID, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_DeleteItemCategory", new { itemCategoryID }, cancellationToken);
        public Task<ServerResponseData> Admin_InsertUnitOfMeasureAsync(UnitOfMeasureEditData unitOfMeasureEditData) => Admin_InsertUnitOfMeasureAsync(unitOfMeasureEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_InsertUnitOfMeasureAsync(UnitOfMeasureEditData unitOfMeasureEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_InsertUnitOfMeasure", new { unitOfMeasureEditData }, cancellationToken);
        public Task<ServerResponseData> Admin_UpdateUnitOfMeasureAsync(UnitOfMeasureEditData unitOfMeasureEditData) => Admin_UpdateUnitOfMeasureAsync(unitOfMeasureEditData, CancellationToken.None);
        public Task<ServerResponseData> Admin_UpdateUnitOfMeasureAsync(UnitOfMeasureEditData unitOfMeasureEditData, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_UpdateUnitOfMeasure", new { unitOfMeasureEditData }, cancellationToken);
        public Task<ServerResponseData> Admin_DeleteUnitOfMeasureAsync(int unitOfMeasureID) => Admin_DeleteUnitOfMeasureAsync(unitOfMeasureID, CancellationToken.None);
        public Task<ServerResponseData> Admin_DeleteUnitOfMeasureAsync(int unitOfMeasureID, CancellationToken cancellationToken) => Post<ServerResponseData>("Admin_DeleteUnitOfMeasure", new { unitOfMeasureID }, cancellationToken);
    }
}
