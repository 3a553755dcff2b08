/*
 * Registers AutoMapper conversions between API data, local database models, report models,
 * terminal line items, view-model state and request DTOs. Every map is declared in the constructor
 * and is built when the profile is added to an AutoMapper configuration. Most members are copied
 * by matching names; explicit ForMember calls rename members, compute values or set fixed values.
 * ForSourceMember with DoNotValidate marks source members that configuration validation should not
 * report as unmapped. The only shared state is the configuration these calls build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Common.Rest;
using Veltator.Prisanix.ClientV2.Models.Api.Request;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Pages.Work;
using Veltator.Prisanix.ClientV2.Pages.Quotations;
using Veltator.Prisanix.ClientV2.Pages.Receptions;
using Veltator.Prisanix.ClientV2.Pages.Terminal;
using Veltator.Prisanix.ClientV2.ViewModels;
using CommissionData = Veltator.Prisanix.ClientV2.Models.Api.CommissionData;
using Models = Veltator.Prisanix.ClientV2.Models.Database;
using CountryData = Veltator.Prisanix.ClientV2.Models.Api.CountryData;
using EmployeeData = Veltator.Prisanix.ClientV2.Models.Api.EmployeeData;
using PartnerData = Veltator.Prisanix.ClientV2.Models.Api.PartnerData;
using ProductData = Veltator.Prisanix.ClientV2.Models.Api.ProductData;
using ProductFullData = Veltator.Prisanix.ClientV2.Models.Api.ProductFullData;
using QuotationData = Veltator.Prisanix.ClientV2.Models.Api.QuotationData;
using QuotationDetailData = Veltator.Prisanix.ClientV2.Models.Api.QuotationDetailData;
using QuotationDetailEditData = Veltator.Prisanix.ClientV2.Api.QuotationDetailEditData;
using QuotationEditData = Veltator.Prisanix.ClientV2.Models.Api.QuotationEditData;
using ReceptionData = Veltator.Prisanix.ClientV2.Models.Api.ReceptionData;
using ReceptionDetailsData = Veltator.Prisanix.ClientV2.Models.Api.ReceptionDetailsData;
using Reports = Veltator.Prisanix.ClientV2.Models.Reports;
using TarifData = Veltator.Prisanix.ClientV2.Models.Api.TarifData;
using UnitData = Veltator.Prisanix.ClientV2.Models.Api.UnitData;
using UserData = Veltator.Prisanix.ClientV2.Models.Api.UserData;
using WorkProgramConfig = Veltator.Prisanix.ClientV2.Models.Api.WorkProgramConfig;

namespace Veltator.Prisanix.ClientV2.Mapping
{
    /// <summary>
    /// Profile whose constructor holds every map registration; it has no fields or other members.
    /// </summary>
    public class PrisanixMappingProfile: Profile
    {
        /// <summary>
        /// Declaration order does not matter, because AutoMapper resolves nested maps such as a
        /// product inside a detail once the configuration is built.
        /// </summary>
        public PrisanixMappingProfile()

        {
            // IsCompany is true only when Type equals "Company" exactly, by ordinal,
            // case-sensitive comparison; "company", null or any other value gives false.
            CreateMap<PartnerData, Models.Partner>()
                .ForMember(s => s.IsCompany, opt => opt.MapFrom(src => src.Type == "Company"));
            CreateMap<ProductData, Models.ProductData>();

            // Vat takes the product's TarifPercent; Name is mapped explicitly even though the
            // names already match.
            CreateMap<ProductFullData, TerminalItem>()
                .ForMember(s => s.Vat, opt => opt.MapFrom(src=>src.TarifPercent))
                .ForMember(s => s.Name, opt => opt.MapFrom(src=>src.Name));

            // DateLastUsage is stamped with local DateTime.Now when the map runs, not read from
            // the product, so mapping the same product twice gives two different times.
            CreateMap<Models.ProductData, Models.LastProductUsageData>()
                .ForMember(s => s.DateLastUsage, opt => opt.MapFrom(src=>DateTime.Now));

            // The terminal item's Name comes from ProductName, and Vat and TarifId come from the
            // tariff fields.
            CreateMap<Models.ProductData, TerminalItem>()
              .ForMember(s => s.Vat, opt => opt.MapFrom(src => src.TarifPercent))
              .ForMember(s => s.TarifId, opt => opt.MapFrom(src => src.TarifId))
              .ForMember(s => s.Name, opt => opt.MapFrom(src => src.ProductName));

            // The availability record's Id becomes ProductId on the API product.
            CreateMap<AvailabilityData, ProductData>()
                .ForMember(s => s.ProductId, opt => opt.MapFrom(src => src.Id)); 
            // This map and the next are inverses that swap ProdajnoMjestoId and ProdajniId, so a
            // round trip keeps the value; renaming either member means changing both maps.
            CreateMap<Models.Database.SkladisteData, Models.SkladisteData>()
                .ForMember(s => s.ProdajniId, opt => opt.MapFrom(src => src.ProdajnoMjestoId));
            CreateMap<Models.SkladisteData, Models.Database.SkladisteData>()
                .ForMember(s => s.ProdajnoMjestoId, opt => opt.MapFrom(src => src.ProdajniId));

            // Flattens the usage record's nested Product onto a flat API product by pulling each
            // field from Product, so Product must be loaded for these values to arrive.
            CreateMap<Models.LastProductUsageData, ProductData>()
                .ForMember(s => s.Name, opt => opt.MapFrom(src => src.Product.Name))
                .ForMember(s => s.ArticleId, opt => opt.MapFrom(src => src.Product.ArticleId))
                .ForMember(s => s.AvFlag, opt => opt.MapFrom(src => src.Product.AvFlag))
                .ForMember(s => s.Barcode, opt => opt.MapFrom(src => src.Product.Barcode))
                .ForMember(s => s.Flag, opt => opt.MapFrom(src => src.Product.Flag))
                .ForMember(s => s.Plu, opt => opt.MapFrom(src => src.Product.Plu))
                .ForMember(s => s.ProductId, opt => opt.MapFrom(src => src.Product.ProductId))
                .ForMember(s => s.TarifId, opt => opt.MapFrom(src => src.Product.TarifId))
                .ForMember(s => s.TarifPercent, opt => opt.MapFrom(src => src.Product.TarifPercent))
                .ForMember(s => s.TotalCost, opt => opt.MapFrom(src => src.Product.TotalCost))
                .ForMember(s => s.TotalCraft, opt => opt.MapFrom(src => src.Product.TotalCraft))
                .ForMember(s => s.TotalPriceExt, opt => opt.MapFrom(src => src.Product.TotalPriceExt))
                .ForMember(s => s.TotalPriceInt, opt => opt.MapFrom(src => src.Product.TotalPriceInt))
                .ForMember(s => s.TotalTax1, opt => opt.MapFrom(src => src.Product.TotalTax1))
              .ForMember(s => s.TotalTax2, opt => opt.MapFrom(src => src.Product.TotalTax2))
              .ForMember(s => s.TotalTax3, opt => opt.MapFrom(src => src.Product.TotalTax3))
              .ForMember(s => s.TotalTax4, opt => opt.MapFrom(src => src.Product.TotalTax4))
              .ForMember(s => s.TotalTotal, opt => opt.MapFrom(src => src.Product.TotalTotal))
              .ForMember(s => s.TotalTransport, opt => opt.MapFrom(src => src.Product.TotalTransport))
              .ForMember(s => s.Unit, opt => opt.MapFrom(src => src.Product.Unit))
              .ForMember(s => s.UnitId, opt => opt.MapFrom(src => src.Product.UnitId));

            // Plain convention map in which members are copied by name.
            CreateMap<Models.Database.ProductData, Models.ProductData>();

            // As with the other terminal maps, Vat comes from TarifPercent.
            CreateMap<Models.Database.ProductData, TerminalItem>()
                .ForMember(s => s.Vat, opt => opt.MapFrom(src => src.TarifPercent));

            // Details is skipped by source validation; report members are filled by name only.
            CreateMap<QuotationData, Reports.QuotationData>()
                .ForSourceMember(s=>s.Details, opt=>opt.DoNotValidate());

            // Products is excluded from source validation, as in the UnitData-to-TerminalItem map
            // further down.
            CreateMap<UnitData, Models.UnitData>().ForSourceMember(s=>s.Products, opt => opt.DoNotValidate());

            // UnitId takes the product's Unit, TotalCost takes the Plu value, and the remaining
            // members match by name.
            CreateMap<Models.ProductData, Models.UnitData>()
                .ForMember(s=>s.UnitId, opt => opt.MapFrom(src=>src.Unit))
                .ForMember(s => s.ProductId, opt => opt.MapFrom(src => src.ProductId))
                .ForMember(s => s.TotalCost, opt => opt.MapFrom(src => src.Plu));

            // Quantity is cast to decimal, and ModePrice is converted to PriceMode by numeric
            // value through an int cast, so a stored value of 2 becomes the PriceMode member whose
            // value is 2.
            CreateMap<QuotationDetailData, TerminalItem>()
            .ForMember(s => s.DetailId, opt => opt.MapFrom(src => src.Id))
            .ForMember(s => s.Quantity, opt => opt.MapFrom(src => (decimal)src.Quantity))
            .ForMember(s => s.TarifPercent, opt => opt.MapFrom(src => src.TarifPercent))
            .ForMember(s => s.ModePrice, opt => opt.MapFrom(src => (PriceMode)(int)src.ModePrice!));

            // Edit details feed terminal items the same way, with Id becoming DetailId and
            // Quantity cast to decimal.
            CreateMap<QuotationDetailEditData, TerminalItem>()
                .ForMember(s => s.DetailId, opt => opt.MapFrom(src => src.Id))
                .ForMember(s => s.Quantity, opt => opt.MapFrom(src => (decimal)src.Quantity));

            // Convention maps between the edit and read forms of quotations and their details.
            CreateMap<QuotationDetailEditData, QuotationDetailData>();

            CreateMap<QuotationData, QuotationEditData>();

            // Builds the DTO sent for a quotation from view-model state. UI-only collections and
            // the Mutex are not validated, and DetailsCreate is always left unset. DetailsUpdate
            // keeps only rows with Id above 0 that are both IsModified and IsDirty: a new row with
            // Id 0 is dropped, and so is a row with Id 5 that is modified but not dirty. State,
            // DetailsState and PartnerType are converted through int casts, so the numeric values
            // of each enum pair must match; PartnerType reads Partner.Type and needs Partner to be
            // set.
            CreateMap<ExpressQuotationViewModelState, QuotationDto>()
                .ForSourceMember(s => s.Mutex, opt=>opt.DoNotValidate())
                .ForSourceMember(s => s.ClosedStates, opt=>opt.DoNotValidate())
                .ForSourceMember(s => s.CommissionData, opt=>opt.DoNotValidate())
                .ForSourceMember(s => s.CommissionList, opt=>opt.DoNotValidate())
                .ForSourceMember(s => s.Items, opt=>opt.DoNotValidate())
                .ForSourceMember(s => s.RawVatRates, opt=>opt.DoNotValidate())
                .ForSourceMember(s=>s.Receptions, opt=>opt.DoNotValidate())
                .ForSourceMember(s => s.TarifChanges, opt=>opt.DoNotValidate())
                .ForSourceMember(s => s.VatRates, opt=>opt.DoNotValidate())
                .ForMember(v=>v.DetailsCreate, opt=>opt.Ignore())
                .ForMember(v=>v.DetailsUpdate, opt=> opt.MapFrom(src =>
                    src.DetailsUpdate.Where(s=>s.Id>0 && s.IsModified && s.IsDirty)))
                .ForMember(v => v.State, opt => opt.MapFrom(src => (Models.QuotationState)(int)src.State))
                .ForMember(v => v.DetailsState, opt => opt.MapFrom(src => (Models.QuotationState)(int)src.DetailsState))
                .ForMember(v => v.PartnerType, opt => opt.MapFrom(src => (Models.PartnerType)(int)src.Partner!.Type));


            // Builds fresh view-model state from a loaded quotation. Quotation holds the whole
            // source object, every list starts empty, CommissionData carries only the quotation
            // Id, and State is always LoadingState.Init whatever the source holds.
            CreateMap<QuotationData, ExpressQuotationViewModelState>()
                .ForMember(s => s.Quotation, opt => opt.MapFrom(src => src))
                .ForMember(s => s.ClosedStates, opt => opt.MapFrom(src => new List<int>()))
                .ForMember(s => s.CommissionData, opt => opt.MapFrom(src => new CommissionData(){ Id = src.Id}))
                .ForMember(s => s.CommissionList, opt => opt.MapFrom(src => new List<int>()))
                .ForMember(s => s.DetailsDelete, opt => opt.MapFrom(src => new List<int>()))
                .ForMember(s => s.RawVatRates, opt => opt.MapFrom(src => new List<int>()))
                .ForMember(s => s.Receptions, opt => opt.MapFrom(src => new List<ReceptionData>()))
                .ForMember(s => s.TarifChanges, opt => opt.MapFrom(src => new List<int>()))
                .ForMember(s => s.VatRates, opt => opt.MapFrom(src => new List<int>()))
                .ForMember(s => s.State, opt => opt.MapFrom(src => LoadingState.Init));

            // Turns a reception line into a quotation detail, with the tax-inclusive total as
            // Price and the available quantity as Quantity.
            CreateMap<ReceptionDetailsData, Models.Database.QuotationDetail>()
                .ForMember(s=>s.Price, opt => opt.MapFrom(src=>src.PriceTotalWithTax))
                .ForMember(s => s.Quantity, opt => opt.MapFrom(src => src.AvailableQuantity));

            // Product, tariff and unit name are read from the attached Reception, so it must be
            // loaded. Pricing is fixed to PriceMode.ValueOnly, and Quantity is cast to decimal.
            CreateMap<Models.Database.QuotationDetail, TerminalItem>()
                .ForMember(s => s.Product, opt => opt.MapFrom(src => src.Reception.Product))
                .ForMember(s => s.TarifId, opt => opt.MapFrom(src => src.Reception.TarifId))
                .ForMember(s => s.TarifPercent, opt => opt.MapFrom(src => src.Reception.TarifPercent))
                .ForMember(s => s.Pricing, opt => opt.MapFrom(src => PriceMode.ValueOnly))
                .ForMember(s => s.Quantity, opt => opt.MapFrom(src => (decimal)src.Quantity))
                .ForMember(s => s.UnitName, opt => opt.MapFrom(src => src.Reception.UnitName));

            // Same as the reception-details map above, except that the reception's own Id is kept
            // as ReceptionId to link the detail back to it.
            CreateMap<ReceptionData, Models.Database.QuotationDetail>()
                .ForMember(s=>s.ReceptionId, opt =>opt.MapFrom(src => src.Id))
                .ForMember(s=>s.Price, opt => opt.MapFrom(src=>src.PriceTotalWithTax))
                .ForMember(s => s.Quantity, opt => opt.MapFrom(src => src.AvailableQuantity));


            // Unit, product and tariff fields come from the attached Reception and QId comes from
            // QuotationId. ModePrice is Reception.Pricing as an int times 10, cast to ModePrice,
            // so a Pricing value of 1 becomes ModePrice 10; the null-forgiving operators assume
            // Reception and Pricing are present.
            CreateMap<Models.Database.QuotationDetail, QuotationDetailData>()
                .ForMember(s=>s.Unit, opt=>opt.MapFrom(src=>src.Reception.Unit))
                .ForMember(s => s.UnitId, opt => opt.MapFrom(src => src.Reception.UnitId))
                .ForMember(s => s.UnitName, opt => opt.MapFrom(src => src.Reception.UnitName))
                .ForMember(s => s.QId, opt => opt.MapFrom(src => src.QuotationId))
                .ForMember(s=>s.Name, opt=>opt.MapFrom(src=>src.Reception.Product.Name))
                .ForMember(s => s.TarifPercent, opt => opt.MapFrom(src => src.Reception.TarifPercent))
                .ForMember(s => s.ModePrice, opt => opt.MapFrom(src => (ModePrice)((int)src.Reception!.Pricing! * 10)))
                .ForMember(s=>s.Product, opt=>opt.MapFrom(src=>src.Reception.Product))
                .ForMember(s=>s.ProductId, opt=>opt.MapFrom(src=>src.Reception.ProductId))
                .ForMember(s=>s.Quantity, opt=>opt.MapFrom(src=>src.Quantity))
                .ForMember(s=>s.TarifId, opt=>opt.MapFrom(src=>src.Reception.TarifId));


            // Convention maps between the partner forms, which copy members by name.
            CreateMap<Models.Partner, PartnerData>();
            CreateMap<PartnerData, Models.Database.Partner>();
            CreateMap<PartnerData, UserData>();
            // The report's Type is the label "Tvrtka" when the source type is exactly "Company"
            // and "Klijent" for any other value, including null.
            CreateMap<PartnerData, Reports.Partner>()
                .ForMember(s => s.Type, opt => opt.MapFrom(src => src.Type == "Company" ? "Tvrtka" : "Klijent"));
            
            // Drops the Total prefix for report columns, and Price takes the external price
            // TotalPriceExt.
            CreateMap<ProductData, Reports.Product>()
                .ForMember(s => s.Cost, opt => opt.MapFrom(src => src.TotalCost))
                .ForMember(s => s.Craft, opt => opt.MapFrom(src => src.TotalCraft))
                .ForMember(s => s.Tax1, opt => opt.MapFrom(src => src.TotalTax1))
                .ForMember(s => s.Tax2, opt => opt.MapFrom(src => src.TotalTax2))
                .ForMember(s => s.Tax3, opt => opt.MapFrom(src => src.TotalTax3))
                .ForMember(s => s.Tax4, opt => opt.MapFrom(src => src.TotalTax4))
                .ForMember(s => s.Total, opt => opt.MapFrom(src => src.TotalTotal))
                .ForMember(s => s.Transport, opt => opt.MapFrom(src => src.TotalTransport))
                .ForMember(s => s.Price, opt => opt.MapFrom(src => src.TotalPriceExt));


            // Reception report rows are copied by name.
            CreateMap<ReceptionData, Reports.Reception>();

            // Several terminal item fields reuse unit members: Flag from Product, both Plu and
            // Quantity from Qty, TarifId from Id, AvFlag from PlaceId, and Price from Value.
            // ModePrice is OnlyPrice only when Flag is exactly "wbp" and NoWarehouse for anything
            // else. A new database product is built for Product, with its Name taken from
            // ShortName, or from Name when ShortName is null (an empty ShortName is kept).
            CreateMap<UnitData, TerminalItem>()
                .ForMember(s => s.Flag, opt => opt.MapFrom(src => src.Product))
                .ForMember(s => s.Plu, opt => opt.MapFrom(src => src.Qty))
                .ForMember(s => s.TarifId, opt => opt.MapFrom(src => src.Id))
                .ForMember(s => s.Quantity, opt => opt.MapFrom(src => src.Qty))
                .ForMember(s => s.Price, opt => opt.MapFrom(src => src.Value)) 
                .ForMember(s => s.AvFlag, opt => opt.MapFrom(src => src.PlaceId)) 
                .ForMember(v => v.ModePrice, map => map.MapFrom(src =>
                    src.Flag == "wbp" ? ModePrice.OnlyPrice : ModePrice.NoWarehouse))
                .ForMember(v => v.Product, map => map.MapFrom(src => new Models.Database.ProductData
                {
                    Name = src.ShortName ?? src.Name,
                    AvFlag = src.PlaceId,
                    Flag = src.Product,
                    Plu = src.Qty,
                    ProductId = src.ProductId,
                    Unit = src.Id
                }))
                .ForMember(s => s.TarifPercent, opt => opt.MapFrom(src => src.Vat))
                .ForSourceMember(s => s.ManualDiscounts, opt => opt.DoNotValidate())
                .ForSourceMember(s => s.Products, opt => opt.DoNotValidate());

            // Tax1 to Tax4 are renamed to Tax11 to Tax44, and the unit name comes from the
            // Reception. ExtPrice is Price plus Tax4, so Price 100 and Tax4 5 give ExtPrice 105.
            CreateMap<Models.Database.QuotationDetail, Reports.QuotationProduct>()
                .ForMember(s => s.Tax11, opt => opt.MapFrom(src => src.Tax1))
                .ForMember(s => s.Tax22, opt => opt.MapFrom(src => src.Tax2))
                .ForMember(s => s.Tax33, opt => opt.MapFrom(src => src.Tax3))
                .ForMember(s => s.Tax44, opt => opt.MapFrom(src => src.Tax4))
                .ForMember(s => s.TransportTax, opt => opt.MapFrom(src => src.Transport))
                .ForMember(s => s.Unit, opt => opt.MapFrom(src => src.Reception.UnitName))
                .ForMember(s => s.ExtPrice, opt => opt.MapFrom(src => src.Price + src.Tax4));


            // The edit data becomes the view-model's Quotation; Partners is not validated and
            // other members match by name.
            CreateMap<QuotationEditData, ExpressQuotationViewModelState>()
                .ForSourceMember(s => s.Partners, opt => opt.DoNotValidate())
                .ForMember(s=>s.Quotation, opt=>opt.MapFrom(src=>src));

            // Stock responses are copied by name onto reception data.
            CreateMap<AddStockResponse, ReceptionData>();
            
            // Work-program configuration copies AvailableFrom explicitly and other members by
            // name.
            CreateMap<RfWorksProgramDto, WorkProgramConfig>()
                .ForMember(dest => dest.AvailableFrom, opt => opt.MapFrom(src => src.AvailableFrom));
            
            // Add and update requests become work-product DTOs, with Name and, for adds,
            // OriginalId set explicitly.
            CreateMap<AddProductRequest, WorkProductDto>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Name))
                .ForMember(dest => dest.OriginalId, opt => opt.MapFrom(src => src.OriginalId));
            
            // The API and database work-product DTOs map by name, with OriginalId copied
            // explicitly.
            CreateMap<WorkProductDto, Models.Database.WorkProductDto>()
                .ForMember(dest => dest.OriginalId, opt => opt.MapFrom(src => src.OriginalId));

            CreateMap<UpdateProductRequest, WorkProductDto>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Name));
            CreateMap<MoveProductRequest, WorkProductDto>();
            
            // Wherever AutoMapper turns an int into an int? through this map, 0 becomes null and
            // any other value is kept, so 0 gives null and 7 gives 7.
            CreateMap<int, int?>().ConvertUsing(s => s == 0 ? (int?)null : s);

            // Database work products map back to the local model by member name.
            CreateMap<Models.Database.WorkProductDto, Models.WorkProductDto>();
        }
    }
}
