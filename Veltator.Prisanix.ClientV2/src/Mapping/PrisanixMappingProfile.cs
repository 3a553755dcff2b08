/*
 * Registers the AutoMapper type maps the client uses to move data between server API objects,
 * local database entities, screen view models and terminal, print and invoice-export objects. All
 * maps are declared in the one constructor, and AutoMapper reads them when the profile is added to
 * a mapper configuration. A member marked Ignore is never written by its map: it keeps its default
 * on a new destination, or its current value when mapping onto an existing object. ReverseMap adds
 * the opposite direction. ForAllOtherMembers(Ignore) limits a map to the members configured before
 * it.
 */
using System.Linq;
using AutoMapper;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Models.RegistrationAndSetup;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Veltator.Prisanix.ClientV2.UI.Dialogs.RegistrationAndSetup;
using DatabaseInvoice = Veltator.Prisanix.ClientV2.Models.Database.Invoice;
using Veltator.Prisanix.ClientV2.Common;

namespace Veltator.Prisanix.ClientV2.Mapping
{
    public partial class PrisanixMappingProfile : Profile
    {
        /// <summary>
        /// AutoMapper runs this constructor when the profile is added to a configuration. Each
        /// CreateMap only declares a type pair, so the order of the calls below does not change
        /// which map a nested member uses.
        /// </summary>
        public PrisanixMappingProfile()
        {
            // AutoMapper 10 tries every Enumerable method, private ones included, as a source
            // extension method of each type it reads; on .NET 10 the private MaxInteger<T>
            // (T : IBinaryInteger<T>) then throws ArgumentException. Only public methods are sources.
            ShouldMapMethod = method => method.IsPublic;
            #region Database Profiles
            // IsSentToServer is never taken from edit data, so mapping onto an existing invoice
            // keeps its stored flag. QuotationClientID is named explicitly even though source and
            // destination share the name.
            CreateMap<InvoiceEditData, DatabaseInvoice>()
                .ForMember(x => x.IsSentToServer, option => option.Ignore())
                .ForMember(x => x.Tags, option => option.Ignore())//Using custom mapping
                .ForMember(x => x.QuotationClientID, opt => opt.MapFrom(src => src.QuotationClientID));

            // Mapping edit data onto a loaded Company leaves UnregisterLocations and Logo as they
            // were.
            CreateMap<CompanyEditData, Company>()
                .ForMember(x => x.UnregisterLocations, option => option.Ignore())
                .ForMember(x => x.Logo, option => option.Ignore());//Ignore, do not update

            // FiscalizeQuotations is not copied from edit data here, nor in the
            // CompanySettingsModel map below.
            CreateMap<CompanySettingEditData, CompanySetting>()
                .ForMember(x => x.FiscalizeQuotations, opt => opt.Ignore());

            // The two residence tax text members exist only on the model, so nothing in the edit
            // data fills them.
            CreateMap<CompanySettingEditData, CompanySettingsModel>()
                .ForMember(x => x.FiscalizeQuotations, opt => opt.Ignore())
                .ForMember(x => x.ResidenceTaxAdultsText, opt => opt.Ignore())
                .ForMember(x => x.ResidenceTaxChildrenText, opt => opt.Ignore());

            // This direction is declared on its own with no ignores, so every member of
            // CompanySettingEditData that matches a model member by name is copied.
            CreateMap<CompanySettingsModel, CompanySettingEditData>();

            // Reading stored settings into the model also leaves the two residence tax text
            // members unset.
            CreateMap<CompanySetting, CompanySettingsModel>()
                    .ForMember(x => x.ResidenceTaxAdultsText, opt => opt.Ignore())
                    .ForMember(x => x.ResidenceTaxChildrenText, opt => opt.Ignore());

            // As with invoices, IsSentToServer is not set from customer data.
            CreateMap<CustomerInfoData, Customer>()
                .ForMember(x => x.IsSentToServer, option => option.Ignore())
                .ForMember(x => x.LocalID, option => option.Ignore());//LocalID is generated in the database and not changed after

            // Archived on the edit data is left at its default or its existing value.
            CreateMap<Customer, CustomerEditData>()
                .ForMember(x => x.Archived, opt => opt.Ignore());

            // ReverseMap also registers InvoiceDetail to InvoiceDetailEditData. The
            // ClientInvoiceID ignore covers only the direction into InvoiceDetail.
            CreateMap<InvoiceDetailEditData, InvoiceDetail>()
                .ForMember(x => x.ClientInvoiceID, option => option.Ignore())
                .ReverseMap(); //Because used like .Include(x => x.Details)...

            // The same pattern as the detail map, for tax lines: two-way, with ClientInvoiceID not
            // written into InvoiceTax.
            CreateMap<InvoiceTaxEditData, InvoiceTax>()
                .ForMember(x => x.ClientInvoiceID, option => option.Ignore())
                .ReverseMap(); //Because used like .Include(x => x.TaxDetails)...

            // Counters are copied member by member by name, with no exceptions.
            CreateMap<InvoiceCounterData, InvoiceCounter>();

            CreateMap<QuotationCounterData, QuotationCounters>();

            // Two LocationEditData types exist, one under Api and one under Models. This map and
            // the next two link Location and both of them in every direction. BusinessType and
            // Terminals are not written into Location.
            CreateMap<Api.LocationEditData, Location>()
                .ForMember(x => x.BusinessType, opt => opt.Ignore())
                .ForMember(x => x.Terminals, opt => opt.Ignore())//Because it might not be loaded from database if it is empty 
                .ReverseMap();

            // NubmerOfTerminals, Activation and IsNew exist only on the form type and are not
            // filled from Location. The reverse map copies the shared members back.
            CreateMap<Location, Models.LocationEditData>()//Only used for default location form data, and later sent to server
                .ForMember(x => x.NubmerOfTerminals, opt => opt.Ignore())
                .ForMember(x => x.Activation, opt => opt.Ignore())
                .ForMember(x => x.IsNew, opt => opt.Ignore())
                .ReverseMap();//Because editing the location

            // Both edit types are converted member by member by name, in both directions.
            CreateMap<Api.LocationEditData, Models.LocationEditData>()//Same as last mapping, but for a separate part of app
                .ReverseMap();

            // BusinessType, Archived and PnpTaxRate on an existing Location are kept when server
            // info is mapped onto it.
            CreateMap<LocationInfoData, Location>()
                .ForMember(x => x.BusinessType, opt => opt.Ignore())
                .ForMember(x => x.Archived, opt => opt.Ignore())//Do not need it, ignored locations are not sent to device
                .ForMember(x => x.PnpTaxRate, opt => opt.Ignore());//Ignore, do not want to update it

            // IsRead is not written, so remapping a server notification onto a stored one keeps
            // its read state.
            CreateMap<NotificationInfoData, Notification>()
                .ForMember(x => x.IsRead, option => option.Ignore());

            // isActive on SpecialOffer is not filled from edit data.
            CreateMap<SpecialOfferEditData, SpecialOffer>()
                .ForMember(x => x.isActive, opt => opt.Ignore());

            // The offer item's ID is not taken from the source.
            CreateMap<SpecialOfferItemEditData, SpecialOfferItems>()
                .ForMember(x => x.ID, opt => opt.Ignore());

            // The destination ID receives the source's CompanyID, not a same-named ID member.
            CreateMap<SpecialOfferLocationEditData, SpecialOfferLocations>()
                .ForMember(x => x.ID, opt => opt.MapFrom(src => src.CompanyID));

            // Triggers map by member name with no exceptions.
            CreateMap<SpecialOfferTriggerEditData, SpecialOfferTriggers>();

            CreateMap<TagInfoData, Tag>();
            // The ForMember after ReverseMap configures the reverse map. IsDeleted is therefore
            // ignored only for Tag to TagEditData, and TagEditData to Tag copies by name.
            CreateMap<TagEditData, Tag>().ReverseMap().ForMember(x => x.IsDeleted, opt => opt.Ignore()); ;//For server

            // Tax.TaxGroupID is filled from the source's ID.
            CreateMap<TaxGroupInfoData, Tax>()
                .ForMember(x => x.TaxGroupID, opt => opt.MapFrom(src => src.ID));

            CreateMap<TerminalEditData, Terminal>();

            CreateMap<UserInfoData, User>();

            CreateMap<ItemCategoryInfoData_v2, ItemCategory>();

            // IsNew is left unset when a category info is turned into edit data.
            CreateMap<ItemCategoryInfo, ItemCategoryEditData>()
                .ForMember(x => x.IsNew, opt => opt.Ignore());

            CreateMap<ItemCategoryInfo, ItemCategory>();

            CreateMap<ItemCategoryEditData, ItemCategory>()
                .ForMember(x => x.SeqNo, opt => opt.Ignore()); //Used for adding categories, not for reordering

            // NumberOfPreviousDuplicates is not written by either unit-of-measure map, and the
            // second map is also reversible.
            CreateMap<UnitOfMeasureInfoData, UnitOfMeasure>()
                .ForMember(x => x.NumberOfPreviousDuplicates, opt => opt.Ignore());

            CreateMap<UnitOfMeasureEditData, UnitOfMeasure>()
                .ForMember(x => x.NumberOfPreviousDuplicates, opt => opt.Ignore())
                .ReverseMap();

            // Lookup entries become local credit card rows by member name.
            CreateMap<LookupData, Models.Database.CreditCard>();

            // Client logs convert both ways by member name.
            CreateMap<ClientLog, ClientLogReq>()
                .ReverseMap();

            // The older certificate info does not supply ID, while CertificateInfo_v2 on the next
            // map copies every same-named member, ID included.
            CreateMap<CertificateInfo, Certificate>()
                .ForMember(x => x.ID, opt => opt.Ignore());

            CreateMap<CertificateInfo_v2, Certificate>();

            // IsCurrent, IsExpiring and HasExpired are not taken from the stored certificate.
            CreateMap<Certificate, CertificateModel>()
                .ForMember(x => x.IsCurrent, opt => opt.Ignore())
                .ForMember(x => x.IsExpiring, opt => opt.Ignore())
                .ForMember(x => x.HasExpired, opt => opt.Ignore());

            // ID is not written into TableVersion. The reverse map copies it back by name.
            CreateMap<VersionInfoData, TableVersion>()
                .ForMember(x => x.ID, opt => opt.Ignore())
                .ReverseMap();

            // The Api and Models ItemPartEditData types each map to and from ItemPart by name.
            CreateMap<ItemPartInfoData, ItemPart>();
            CreateMap<Api.ItemPartEditData, ItemPart>()
                .ReverseMap();

            CreateMap<Models.ItemPartEditData, ItemPart>()
                .ReverseMap();

            // Between the two ItemPartEditData types each direction is declared separately, so
            // each can skip members the other side lacks: the part and unit names on one side,
            // CompanyID on the other.
            CreateMap<Api.ItemPartEditData, Models.ItemPartEditData>()
                .ForMember(x => x.PartName, opt => opt.Ignore())
                .ForMember(x => x.PartUnitOfMeasureName, opt => opt.Ignore());

            CreateMap<Models.ItemPartEditData, Api.ItemPartEditData>()
                .ForMember(x => x.CompanyID, opt => opt.Ignore());

            // The same twelve members, from Tax1Percent to NamePlusUnitOfMeasure, are ignored in
            // every map into ItemModel; this map also skips LocationID. The ignored values are not
            // taken from the source.
            CreateMap<ItemEditData, ItemModel>()
                .ForMember(x => x.LocationID, opt => opt.Ignore())
                .ForMember(x => x.Tax1Percent, opt => opt.Ignore())
                .ForMember(x => x.Tax1Type, opt => opt.Ignore())
                .ForMember(x => x.Tax2Percent, opt => opt.Ignore())
                .ForMember(x => x.Tax2Type, opt => opt.Ignore())
                .ForMember(x => x.ItemCategoryName, opt => opt.Ignore())
                .ForMember(x => x.UnitOfMeasureName, opt => opt.Ignore())
                .ForMember(x => x.UnitOfMeasureDescription, opt => opt.Ignore())
                .ForMember(x => x.SpecialOfferID, opt => opt.Ignore())
                .ForMember(x => x.DiscountedPrice, opt => opt.Ignore())
                .ForMember(x => x.DiscountAmount, opt => opt.Ignore())
                .ForMember(x => x.DiscountPercent, opt => opt.Ignore())
                .ForMember(x => x.NamePlusUnitOfMeasure, opt => opt.Ignore());

            // Going back from ItemModel, the stock, pricing, supplier, file and part members are
            // not written, so mapping onto an existing ItemEditData keeps them.
            CreateMap<ItemModel, ItemEditData>()
                .ForMember(x => x.CompanyID, opt => opt.Ignore())
                .ForMember(x => x.SupplyPrice, opt => opt.Ignore())
                .ForMember(x => x.NetPrice, opt => opt.Ignore())
                .ForMember(x => x.MarkupPercent, opt => opt.Ignore())
                .ForMember(x => x.BrandID, opt => opt.Ignore())
                .ForMember(x => x.SupplierID, opt => opt.Ignore())
                .ForMember(x => x.SupplierCode, opt => opt.Ignore())
                .ForMember(x => x.StockTracking, opt => opt.Ignore())
                .ForMember(x => x.StockMinQuantity, opt => opt.Ignore())
                .ForMember(x => x.ItemFileID, opt => opt.Ignore())
                .ForMember(x => x.Archived, opt => opt.Ignore())
                .ForMember(x => x.ImageRelativePath, opt => opt.Ignore())
                .ForMember(x => x.FeeID, opt => opt.Ignore())
                .ForMember(x => x.ItemParts, opt => opt.Ignore())
                ;

            // User-location links and v2 items convert into their database types by name.
            CreateMap<UserLocationEditData_v2, UsersLocations>();

            CreateMap<ItemInfoData_v2, Models.Database.Item>();

            // ActivationTime, Permalink and CompanyName on the stored user are not overwritten
            // from edit data.
            CreateMap<UserEditData, Models.Database.User>()
                .ForMember(x => x.ActivationTime, opt => opt.Ignore())
                .ForMember(x => x.Permalink, opt => opt.Ignore())
                .ForMember(x => x.CompanyName, opt => opt.Ignore())
                ;

            // Archived is always set to false, whatever the source holds. Lozinka, LozinkaPonovo
            // and Locations are not filled from the stored user.
            CreateMap<Models.Database.User, UserEditData>()
                .ForMember(x => x.Lozinka, opt => opt.Ignore())
                .ForMember(x => x.LozinkaPonovo, opt => opt.Ignore())
                .ForMember(x => x.Archived, opt => opt.MapFrom(y => false))
                .ForMember(x => x.Locations, opt => opt.Ignore())
                ;

            // Selected takes the view model's IsSelected, while PreviouslySelected and
            // LocationNameFormatted are left unset.
            CreateMap<UserLocationSelectionModel, UserLocationEditData>()
                .ForMember(x => x.PreviouslySelected, opt => opt.Ignore())
                .ForMember(x => x.Selected, opt => opt.MapFrom(y => y.IsSelected))
                .ForMember(x => x.LocationNameFormatted, opt => opt.Ignore())
                ;

            // The same ItemModel ignore list as the edit-data map, applied to server v2 item data.
            CreateMap<ItemInfoData_v2, ItemModel>()
                .ForMember(x => x.Tax1Percent, opt => opt.Ignore())
                .ForMember(x => x.Tax1Type, opt => opt.Ignore())
                .ForMember(x => x.Tax2Percent, opt => opt.Ignore())
                .ForMember(x => x.Tax2Type, opt => opt.Ignore())
                .ForMember(x => x.ItemCategoryName, opt => opt.Ignore())
                .ForMember(x => x.UnitOfMeasureName, opt => opt.Ignore())
                .ForMember(x => x.UnitOfMeasureDescription, opt => opt.Ignore())
                .ForMember(x => x.SpecialOfferID, opt => opt.Ignore())
                .ForMember(x => x.DiscountedPrice, opt => opt.Ignore())
                .ForMember(x => x.DiscountAmount, opt => opt.Ignore())
                .ForMember(x => x.DiscountPercent, opt => opt.Ignore())
                .ForMember(x => x.NamePlusUnitOfMeasure, opt => opt.Ignore());

            // The same ignore list again, for the stored Item entity.
            CreateMap<Item, ItemModel>()
                .ForMember(x => x.Tax1Percent, opt => opt.Ignore())
                .ForMember(x => x.Tax1Type, opt => opt.Ignore())
                .ForMember(x => x.Tax2Percent, opt => opt.Ignore())
                .ForMember(x => x.Tax2Type, opt => opt.Ignore())
                .ForMember(x => x.ItemCategoryName, opt => opt.Ignore())
                .ForMember(x => x.UnitOfMeasureName, opt => opt.Ignore())
                .ForMember(x => x.UnitOfMeasureDescription, opt => opt.Ignore())
                .ForMember(x => x.SpecialOfferID, opt => opt.Ignore())
                .ForMember(x => x.DiscountedPrice, opt => opt.Ignore())
                .ForMember(x => x.DiscountAmount, opt => opt.Ignore())
                .ForMember(x => x.DiscountPercent, opt => opt.Ignore())
                .ForMember(x => x.NamePlusUnitOfMeasure, opt => opt.Ignore());

            // A new terminal line always starts with Quantity 1, Price taken from RetailPrice, and
            // the discount price and percent copied across. For example, RetailPrice 12.50 gives
            // Price 12.50 with Quantity 1. ReverseMap also registers TerminalItem to ItemModel.
            CreateMap<ItemModel, TerminalItem>().
                ForMember(x => x.Quantity, opt => opt.MapFrom(m => 1))
                .ForMember(x => x.Price, opt => opt.MapFrom(m => m.RetailPrice))
                .ForMember(x => x.DiscountedPrice, opt => opt.MapFrom(m => m.DiscountedPrice))
                .ForMember(x => x.Amount, opt => opt.Ignore()) //Calculated property, no need to map
                .ForMember(x => x.DiscountPercent, opt => opt.MapFrom(m => m.DiscountPercent))
                .ForMember(x => x.DiscountPercentRounded, opt => opt.Ignore())//Calculated property, no need to map
                .ForMember(x => x.DiscountAmount, opt => opt.Ignore())//Calculated property, no need to map
                .ForMember(x => x.Details, opt => opt.Ignore())//CalculateProperty, no need to map
                .ForMember(x => x.IsSelected, opt => opt.Ignore())//Does not apply
                .ForMember(x => x.UndiscountedAmount, opt => opt.Ignore())//Does not apply
                .ForMember(x => x.InvoiceOptionsHaveDiscount, opt => opt.Ignore())//Does not apply
                .ForMember(x => x.QuotationOptionsHaveDiscount, opt => opt.Ignore())//Does not apply
                .ForMember(x => x.TerminalDocumentOptionsHaveDiscount, opt => opt.Ignore())//Does not apply
                .ForMember(x => x.HasSpecialOffer, opt => opt.Ignore())//Does not apply
                .ForMember(x => x.IsTableNew, opt => opt.Ignore())//Does not apply
                .ForMember(x => x.IsCopiedToTable, opt => opt.Ignore())//Does not apply
                .ForMember(x => x.ShowItemImages, opt => opt.Ignore())//Does not apply
                .ForMember(x => x.IsResidenceTaxItem, opt => opt.Ignore())//Does not apply
                .ForMember(x => x.IsFreeEntryMode, opt => opt.Ignore())//Does not apply
                .ForMember(x => x.BucketQuantity, opt => opt.Ignore())
                .ForMember(x => x.HasBucketQuantity, opt => opt.Ignore())
                .ForMember(x => x.SingleItemPrice, opt => opt.Ignore())
                .ForMember(x => x.IsPriceChanged, opt => opt.Ignore())
                .ForMember(x => x.IsNameChanged, opt => opt.Ignore())
                .ReverseMap();
            // TerminalItem maps to SimpleTerminalItem by name. The self-map lets one TerminalItem
            // be copied into a new or existing TerminalItem.
            CreateMap<TerminalItem, SimpleTerminalItem>();
            CreateMap<TerminalItem, TerminalItem>();

            // Each terminal closure type, together with its summaries and the inventory and sales
            // report types that follow, maps both ways between server data and local model by
            // member name.
            CreateMap<TerminalClosureInfoData, TerminalClosure>()
                .ReverseMap();

            CreateMap<TerminalClosureSummaryData, TerminalClosureSummary>()
                .ReverseMap();

            CreateMap<TerminalClosureUserSummaryData, TerminalClosureUserSummary>()
                .ReverseMap();

            CreateMap<TerminalClosureItemSummaryData, TerminalClosureItemSummary>()
                .ReverseMap();

            CreateMap<TerminalClosureTaxSummaryData, TerminalClosureTaxSummary>()
                .ReverseMap();

            CreateMap<InventoryItemInfoData, InventoryItem>()
                .ReverseMap();

            CreateMap<SimplifiedTaxRecapitulationInfoData, SimplifiedTaxRecapitulation>()
                .ReverseMap();

            CreateMap<SaleSummaryByItemsInfoData, SaleSummaryByItems>()
                .ReverseMap();

            CreateMap<SaleSummaryByDaysInfoData, SaleSummaryByDays>()
                .ReverseMap();

            CreateMap<InventoryStatusInfoData, InventoryStatus>()
                .ReverseMap();

            // Invoice list rows come from server data by name. The next map builds them from local
            // invoices, where ID is left empty and the formatted number is read from
            // InvoiceNumberFormated, whose spelling differs from the destination's, so name
            // matching alone would not fill it.
            CreateMap<ClientV2InvoiceListData, InvoiceListData>();
            // An invoice not yet sent is listed without an ID.
            CreateMap<DatabaseInvoice, InvoiceListData>()
                .ForMember(x => x.ID, opt => opt.Ignore())
                .ForMember(x => x.InvoiceNumberFormatted, opt => opt.MapFrom(src => src.InvoiceNumberFormated))
                .ForMember(x => x.Tags, opt => opt.Ignore());
            // Quotation list rows copy by name. In the next map, a server quotation's
            // PaymentMethodID fills the local PaymentMethod.
            CreateMap<Api.QuotationListData, Models.QuotationListData>();
            CreateMap<Api.QuotationInfoData, Models.Database.Quotation>()
                .ForMember(x => x.PaymentMethod, opt => opt.MapFrom(src => src.PaymentMethodID));

            // Only the members listed here are filled, and every other TerminalItem member is
            // ignored. Discount becomes DiscountPercent and TotalAmount becomes Amount. A null
            // Quantity becomes 1, so a line without a quantity still counts as one unit; a
            // Quantity of 2.5 passes through unchanged.
            CreateMap<QuotationDetailEditData, TerminalItem>()
                .ForMember(x => x.Code, opt => opt.MapFrom(src => src.ItemCode))
                .ForMember(x => x.ID, opt => opt.MapFrom(src => src.ItemID))
                .ForMember(x => x.Name, opt => opt.MapFrom(src => src.ItemName))
                .ForMember(x => x.Price, opt => opt.MapFrom(src => src.Price))
                .ForMember(x => x.UnitOfMeasureName, opt => opt.MapFrom(src => src.UnitOfMeasureName))
                .ForMember(x => x.UnitOfMeasureID, opt => opt.MapFrom(src => src.UnitOfMeasureID))
                .ForMember(x => x.DiscountAmount, opt => opt.MapFrom(src => src.DiscountAmount))
                .ForMember(x => x.DiscountPercent, opt => opt.MapFrom(src => src.Discount))
                .ForMember(x => x.Amount, opt => opt.MapFrom(src => src.TotalAmount))
                .ForMember(x => x.Quantity, opt => opt.MapFrom(src => src.Quantity == null ? new decimal(1) : src.Quantity))
                .ForMember(x => x.UnitOfMeasureID, opt => opt.MapFrom(src => src.UnitOfMeasureID))
                .ForAllOtherMembers(x => x.Ignore());
            // The same line mapping as above, for stored quotation details, including the default
            // Quantity of 1 when it is null.
            CreateMap<Models.Database.QuotationDetail, TerminalItem>()
                .ForMember(x => x.Code, opt => opt.MapFrom(src => src.ItemCode))
                .ForMember(x => x.ID, opt => opt.MapFrom(src => src.ItemID))
                .ForMember(x => x.Name, opt => opt.MapFrom(src => src.ItemName))
                .ForMember(x => x.Price, opt => opt.MapFrom(src => src.Price))
                .ForMember(x => x.UnitOfMeasureName, opt => opt.MapFrom(src => src.UnitOfMeasureName))
                .ForMember(x => x.UnitOfMeasureID, opt => opt.MapFrom(src => src.UnitOfMeasureID))
                .ForMember(x => x.DiscountAmount, opt => opt.MapFrom(src => src.DiscountAmount))
                .ForMember(x => x.DiscountPercent, opt => opt.MapFrom(src => src.Discount))
                .ForMember(x => x.Amount, opt => opt.MapFrom(src => src.TotalAmount))
                .ForMember(x => x.Quantity, opt => opt.MapFrom(src => src.Quantity == null ? new decimal(1) : src.Quantity))
                .ForMember(x => x.UnitOfMeasureID, opt => opt.MapFrom(src => src.UnitOfMeasureID))
                .ForAllOtherMembers(x => x.Ignore());
            #endregion

            #region DTO Profiles

            #region Model To DTO


            // Only the four user members are flattened from the dialog's User into the
            // registration data, and everything else is ignored.
            CreateMap<UserDialogViewModel, Models.RegistrationAndSetup.UserRegistrationData>()
                .ForMember(x => x.Name, opt => opt.MapFrom(src => src.User.Name))
                .ForMember(x => x.PosPin, opt => opt.MapFrom(src => src.User.PosPin))
                .ForMember(x => x.TerminalCode, opt => opt.MapFrom(src => src.User.TerminalCode))
                .ForMember(x => x.OIB, opt => opt.MapFrom(src => src.User.OIB))
                .ForAllOtherMembers(x => x.Ignore());

            // ForPath writes the four values into the dialog's nested User rather than into the
            // dialog itself.
            CreateMap<Models.RegistrationAndSetup.UserRegistrationData, UserDialogViewModel>()
                .ForPath(x => x.User.Name, opt => opt.MapFrom(src => src.Name))
                .ForPath(x => x.User.PosPin, opt => opt.MapFrom(src => src.PosPin))
                .ForPath(x => x.User.TerminalCode, opt => opt.MapFrom(src => src.TerminalCode))
                .ForPath(x => x.User.OIB, opt => opt.MapFrom(src => src.OIB))
                .ForAllOtherMembers(x => x.Ignore());

            // The two ForMember calls configure the first map. The calls after ReverseMap
            // configure the map that ReverseMap returns, so ForAllOtherMembers applies to that
            // one.
            CreateMap<UserDialogViewModel, UserDialogViewModel>()
                .ForMember(x => x.User, opt => opt.MapFrom(src => src.User))
                .ForMember(x => x.UsersList, opt => opt.MapFrom(src => src.UsersList))
                .ReverseMap()
                .ForAllOtherMembers(x => x.Ignore());

            // Lookup, registration-lookup and terms objects convert both ways by name. The
            // registration data types from here down map only from the local model to the Api
            // type.
            CreateMap<Api.LookupInfo, Models.RegistrationAndSetup.LookupInfo>().ReverseMap();
            CreateMap<Api.RegistrationLookupsAndInfo, Models.RegistrationAndSetup.RegistrationLookupsAndInfo>().ReverseMap();
            CreateMap<Api.TermsAndConditionsInfo, Models.RegistrationAndSetup.TermsAndConditionsInfo>().ReverseMap();
            CreateMap<Models.RegistrationAndSetup.CompanyRegistrationData, Api.CompanyRegistrationData>();
            CreateMap<Models.RegistrationAndSetup.UserRegistrationData, Api.UserRegistrationData>();
            CreateMap<Models.RegistrationAndSetup.LocationRegistrationData, Api.LocationRegistrationData>();
            CreateMap<Models.RegistrationAndSetup.TerminalRegistrationData, Api.TerminalRegistrationData>();
            CreateMap<Models.RegistrationAndSetup.CertificateRegistrationData, Api.CertificateRegistrationData>()
                .ForMember(x => x.EnableFiscalization, opt => opt.Ignore())//Set later from LoginResponse/RegistrationRespon, by design
                ;

            CreateMap<Models.RegistrationAndSetup.ReferralRegistrationData, Api.ReferralRegistrationData>();
            CreateMap<Models.RegistrationAndSetup.RegistrationAndSetupData, Api.RegistrationAndSetupData>();

            #endregion

            #region DTO To Model

            // ID is not written, so mapping server registration info onto a stored Registration
            // keeps its local key.
            CreateMap<ClientRegistrationInfoData, Registration>()
                .ForMember(x => x.ID, opt => opt.Ignore())
                .ForMember(x => x.Warning, opt => opt.Ignore()) //This is not stored in the database
                .ForMember(x => x.IsConfirmed, opt => opt.Ignore()) //This is not stored in the database
                .ForMember(x => x.IsInitialSyncComplete, opt => opt.Ignore()) //This is not stored in the database
                .ForMember(x => x.ForceResync, opt => opt.Ignore()) //This is not stored in the database
                ;

            // The same as the previous map for data from a client registration, which also leaves
            // Error unset.
            CreateMap<RegisterClientData, Registration>()
                .ForMember(x => x.ID, opt => opt.Ignore())
                .ForMember(x => x.Error, opt => opt.Ignore()) //This is not stored in the database
                .ForMember(x => x.Warning, opt => opt.Ignore()) //This is not stored in the database
                .ForMember(x => x.IsConfirmed, opt => opt.Ignore()) //This is not stored in the database
                .ForMember(x => x.IsInitialSyncComplete, opt => opt.Ignore()) //This is not stored in the database
                .ForMember(x => x.ForceResync, opt => opt.Ignore()) //This is not stored in the database
                ;


            #endregion

            #endregion

            #region Database To Api
            // Details, TaxDetails and Tags are not filled by this map, and SpecificPurpose is not
            // written either. QuotationID is copied explicitly.
            CreateMap<DatabaseInvoice, InvoiceEditData>()
                .ForMember(x => x.SpecificPurpose, option => option.Ignore())
                .ForMember(x => x.QuotationID, option => option.MapFrom(src => src.QuotationID))
                .ForMember(x => x.Details, option => option.Ignore())//Using custom mapping
                .ForMember(x => x.TaxDetails, option => option.Ignore())//Using custom mapping
                .ForMember(x => x.Tags, option => option.Ignore())//Using custom mapping
                ;

            // PaymentMethodID is taken from the stored PaymentMethod, TaxDetails from Taxes, and
            // Details from Details. ReverseMap also registers QuotationEditData to Quotation.
            CreateMap<Models.Database.Quotation, QuotationEditData>()
                .ForMember(x => x.PaymentMethodID, opt => opt.MapFrom(src => src.PaymentMethod))
                .ForMember(x => x.ParagonQuotationNumber, opt => opt.Ignore())
                .ForMember(x => x.SpecificPurpose, option => option.Ignore())
                .ForMember(x => x.StornoUserID, option => option.Ignore())//Server will fill it-custom mapping
                .ForMember(x => x.StornoReferenceID, option => option.Ignore())//Server will fill it-custom mapping
                .ForMember(x => x.TaxDetails, option => option.MapFrom(src => src.Taxes))//Using custom mapping
                .ForMember(x => x.QuotationNumberingType, option => option.Ignore())
                .ForMember(x => x.Details, option => option.MapFrom(src => src.Details))//Using custom mapping
                .ReverseMap();

            // ClientQuotationID is not written into the stored detail. The reverse direction
            // copies by name.
            CreateMap<QuotationDetailEditData, Models.Database.QuotationDetail>()
                .ForMember(x => x.ClientQuotationID, option => option.Ignore())
                .ReverseMap();

            // A quotation's lines and taxes are made as an invoice's (QuotationService).
            CreateMap<InvoiceDetail, Models.Database.QuotationDetail>().ReverseMap();
            // Each invoice tax line becomes a quotation tax line by name, and the Taxes member of
            // the next map uses this map for its elements.
            CreateMap<InvoiceTax, Models.Database.QuotationTax>();
            // ID is ignored, so the quotation does not take the invoice's ID. PaymentMethod comes
            // from PaymentMethodID. Details are mapped by name through the InvoiceDetail to
            // QuotationDetail map above.
            CreateMap<DatabaseInvoice, Models.Database.Quotation>()
                .ForMember(x => x.ID, opt => opt.Ignore())
                .ForMember(x => x.PaymentMethod, opt => opt.MapFrom(src => src.PaymentMethodID))
                .ForMember(x => x.Taxes, opt => opt.MapFrom(src => src.TaxDetails));

            // ClientQuotationID is not written into the stored quotation tax. The reverse copies
            // by name.
            CreateMap<QuotationTaxEditData, Models.Database.QuotationTax>()
                .ForMember(x => x.ClientQuotationID, option => option.Ignore())
                .ReverseMap();

            // Only ID, Storno, QuotationNumberFormatted, InsertTime and TotalAmount are filled.
            // Every other member of the Quotation keeps its default or existing value.
            CreateMap<Veltator.Prisanix.ClientV2.Models.QuotationListData, Veltator.Prisanix.ClientV2.Models.Database.Quotation>()
                .ForMember(x => x.ID, opt => opt.MapFrom(src => src.ID))
                .ForMember(x => x.Storno, opt => opt.MapFrom(src => src.Storno))
                .ForMember(x => x.QuotationNumberFormatted, opt => opt.MapFrom(src => src.QuotationNumberFormatted))
                .ForMember(x => x.InsertTime, opt => opt.MapFrom(src => src.InsertTime))
                .ForMember(x => x.TotalAmount, opt => opt.MapFrom(src => src.TotalAmount))
                .ForAllOtherMembers(x => x.Ignore());
            #endregion

            #region Database To Common Profile
            // The self-map copies one PrinterSetting's values into another.
            CreateMap<PrinterSetting, PrinterSetting>().ReverseMap();
            // The four margins are read from the printer setting's TopMargin, RightMargin,
            // BottomMargin and LeftMargin.
            CreateMap<PrinterSetting, PdfMargins>()
                .ForMember(x => x.Top, opt => opt.MapFrom(s => s.TopMargin))
                .ForMember(x => x.Right, opt => opt.MapFrom(s => s.RightMargin))
                .ForMember(x => x.Bottom, opt => opt.MapFrom(s => s.BottomMargin))
                .ForMember(x => x.Left, opt => opt.MapFrom(s => s.LeftMargin));
            #endregion

            #region Database To Api Profiles
            // Only Name, Units and Amount are filled. Name is ItemName passed through
            // RemoveDiacriticsConverter, Units is Quantity, and Amount is the decimal TotalAmount
            // passed through DecimalToStringConverter into the string member.
            CreateMap<InvoiceDetail, ItemsData>()
                .ForMember(x => x.Name, opt => opt.ConvertUsing(new RemoveDiacriticsConverter(), src => src.ItemName))
                .ForMember(x => x.Units, opt => opt.MapFrom(s => s.Quantity))
                .ForMember(x => x.Amount, opt => opt.ConvertUsing(new DecimalToStringConverter(), src => src.TotalAmount))
                .ForAllOtherMembers(x => x.Ignore())
                ;
            #endregion
            #region Subscription

            // Subscription base data and client configuration edit data convert by name, the
            // latter in both directions.
            CreateMap<SubscriptionNewBaseData, Subscription>();
            CreateMap<Api.ClientConfigurationEditData, Models.ClientConfigurationEditData>()
                    .ReverseMap();

            // PaymentNumber is filled from the source's Tender.
            CreateMap<SubscriptionNewListInfo, CompanySubscription>()
               .ForMember(x => x.PaymentNumber, opt => opt.MapFrom(y => y.Tender));

            // SubscriptionTotalPrice comes from Amount and SubscriptionID from ID, while
            // InvoiceNumber is not written.
            CreateMap<SubscriptionNewInfoData, CompanySubscription>()
                    .ForMember(x => x.InvoiceNumber, opt => opt.Ignore())
                    .ForMember(x => x.SubscriptionTotalPrice, opt => opt.MapFrom(y => y.Amount))
                    .ForMember(x => x.SubscriptionID, opt => opt.MapFrom(y => y.ID));

            // The same Amount and ID mapping for the model, where the display-value, expiry and
            // active-state members, InvoiceNumber and ValidFromDateTime are left unset.
            CreateMap<SubscriptionNewInfoData, CompanySubscriptionModel>()
                    .ForMember(x => x.DaysToExpireDisplayValue, opt => opt.Ignore())
                    .ForMember(x => x.InsertTimeDisplayValue, opt => opt.Ignore())
                    .ForMember(x => x.IsNearExpiry, opt => opt.Ignore())
                    .ForMember(x => x.IsSubscriptionCurrentlyActive, opt => opt.Ignore())
                    .ForMember(x => x.SubscriptionTotalPriceDisplayValue, opt => opt.Ignore())
                    .ForMember(x => x.ValidFromDisplayValue, opt => opt.Ignore())
                    .ForMember(x => x.ValidToDisplayValue, opt => opt.Ignore())
                    .ForMember(x => x.InvoiceNumber, opt => opt.Ignore())
                    .ForMember(x => x.SubscriptionTotalPrice, opt => opt.MapFrom(y => y.Amount))
                    .ForMember(x => x.SubscriptionID, opt => opt.MapFrom(y => y.ID))
                    .ForMember(x => x.ValidFromDateTime, opt => opt.Ignore());//Mapping to different type; has its own converter method

            // A stored subscription maps to the model by name, except
            // IsSubscriptionInvoiceSentByEmail, which is not written.
            CreateMap<Models.Database.CompanySubscription, CompanySubscriptionModel>()
                    .ForMember(x => x.IsSubscriptionInvoiceSentByEmail, opt => opt.Ignore()); //Has its own converter
            #endregion
        }
    }
}
