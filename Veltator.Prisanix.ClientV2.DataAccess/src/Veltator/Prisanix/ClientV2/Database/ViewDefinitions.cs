/*
 * Holds the SQL scripts that build views joining base tables to display names, current tax rates
 * and tags. Each script uses create view if not exists, so an existing view keeps its old
 * definition. View_Taxes keeps, per tax group, only the rows whose ValidFrom is the latest one
 * strictly before today. For example, a group with rows from an earlier past date, a later past
 * date and a future date yields just the later past row, and a group with only future dates yields
 * none. Left joins with fallback labels keep rows whose referenced record is missing, while
 * View_Items inner joins View_Taxes and so omits items without a current tax row.
 */
using System;

namespace Veltator.Prisanix.ClientV2.Database
{
    /// <summary>
    /// View_ItemCategories labels a tax group with Name alone when Desciption is empty text and
    /// with 'Name (Desciption)' otherwise; a NULL Desciption takes the else branch and makes the
    /// label NULL. View_ItemParts drops links whose IsDeleted is not 0 and sorts by parent item,
    /// then by part name. View_UsersLocations and View_Invoices yield one row per user-location
    /// pair or per invoice tag. So a user with no location, or an invoice with no tag, appears once
    /// with NULL joined columns, and users also get '???' labels. View_Invoices matches tags on
    /// ClientID against ClientInvoiceID.
    /// </summary>
    public static class ViewDefinitions
    {
        // ItemCategory View

        public static String View_ItemCategories = @"
            create view if not exists View_ItemCategories
            as
            select
                ItemCategories.*,
                coalesce(Locations.Name, 'Sve lokacije') as LocationName,
                case t.Desciption
                    when '' then
                        t.Name
                    else
                        t.Name || ' (' || cast(t.Desciption as varchar) || ')'
                end as TaxGroupName
            from
                ItemCategories
            left join
                Locations
                    on Locations.ID = ItemCategories.LocationID
            left join
                View_Taxes t
                    on t.TaxGroupID = ItemCategories.TaxGroupID
            order by
                ItemCategories.Name
";

        // ItemPart View

        public static String View_ItemParts = @"
            create view if not exists View_ItemParts
            as
            select
                ip.*,
                coalesce(i.Name, '???') as PartName,
                coalesce(um.Name, '???') as PartUnitOfMeasureName
                    from
                        ItemParts ip
                    left join
                        Items i
                            on i.ID = ip.PartID
                    left join
                        UnitsOfMeasure um
                            on um.ID = i.UnitOfMeasureID
                    where
                        ip.IsDeleted = 0
                    order by
                        ip.ItemID,
                        i.Name
";

        // Item View

        public static String View_Items = @"
            create view if not exists View_Items
            as
            select
                i.*,
                coalesce(um.Name, '???') as UnitOfMeasureName,
                coalesce(um.Description, '???') as UnitOfMeasureDescription,
                coalesce(l.Name, 'Sve lokacije') as LocationName,
                ic.Name as ItemCategoryName,
                t.PDVType as Tax1Type,
                t.PDVPercent as Tax1Percent,
                t.PNPType as Tax2Type,
                t.PNPPercent as Tax2Percent
            from
                Items i
            inner join
                View_Taxes t
                    on t.TaxGroupID = i.TaxGroupID
            left join
                Locations l
                    on l.ID = i.LocationID
            left join
                UnitsOfMeasure um
                    on um.ID = i.UnitOfMeasureID
            left join
                ItemCategories ic
                    on ic.ID = i.CategoryID
            order by
                i.ID
";

        // Tax View
        public static String View_Taxes = @"
            create view if not exists View_Taxes
            as
            select
                t2.*
            from
                Taxes t1
            inner join
                Taxes t2
                    on t1.ID = t2.ID
            where
                t2.ValidFrom = (
                    select max(ValidFrom)
                    from taxes
                    where TaxGroupID = t2.TaxGroupID
                    and ValidFrom < date('now')
                )
            and t2.TaxGroupID not in (9, 10, 11, 12)
";
        // Users and their locations

        public static String View_UsersLocations = @"
            create view if not exists View_UsersLocations
            as
            select
                us.*,
                ul.LocationID as LocationID,
                coalesce(loc.Name, '???') as LocationName,
                coalesce(loc.Code, '???') as LocationCode
            from
                Users as us
            left join
                UsersLocations as ul
                    on ul.UserID = us.ID
            left join
                Locations as loc
                    on loc.ID=ul.LocationID
";
        // Invoices with its tags

        public static String View_Invoices = @"
            create view if not exists View_Invoices
            as
            select
                i.*,
                t.ID as TagID,
                t.Name as TagName
            from
                Invoices as i
            left join
                InvoiceTags as it
                    on i.ClientID = it.ClientInvoiceID
            left join
                Tags as t
                    on it.TagID = t.ID
";
    }
}
