/*
 * Extends Item with tax, category, unit and discount data, plus the display strings used for lists
 * and the auto-suggest box.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models.Database;
using System;
using System.Linq;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class ItemModel : Item, IAutoSuggestBoxBindable
    {
        public decimal? Tax1Percent { get; set; }
        public string Tax1Type { get; set; }
        public decimal? Tax2Percent { get; set; }
        public string Tax2Type { get; set; }
        public string ItemCategoryName { get; set; }

        
        /// <summary>
        /// Single throws unless exactly one entry from
        /// EnumHelpers.GetReadOnlyCollection&lt;ItemType&gt;() has an ID equal to ItemTypeID.
        /// </summary>
        public string ItemTypeName => EnumHelpers.GetReadOnlyCollection<ItemType>().Single(x => x.ID == ItemTypeID).ToString();

        public string UnitOfMeasureName { get; set; }
        public string UnitOfMeasureDescription { get; set; }

        public int? SpecialOfferID { get; set; }
        public decimal DiscountedPrice { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal DiscountPercent { get; set; }

        /// <summary>
        /// A null percent gives an empty string; otherwise Trim drops the leading space when the
        /// type is empty.
        /// </summary>
        public string Tax1 => Tax1Percent == null ? string.Empty : $"{Tax1Type} {DecimalExtensions.ToPercent(Tax1Percent.Value)}".Trim();
        public string Tax2 => Tax2Percent == null ? string.Empty : $"{Tax2Type} {DecimalExtensions.ToPercent(Tax2Percent.Value)}".Trim();

        /// <summary>
        /// The name budget is 40 characters on phones and 60 elsewhere, less the length of the unit
        /// name; with unit "kom" on a phone, TrimToLength receives 37 before " (kom)" is appended.
        /// </summary>
        public string NamePlusUnitOfMeasure => $"{Name.TrimToLength((Device.Idiom == TargetIdiom.Phone ? 40 : 60) - UnitOfMeasureName.Length)} ({UnitOfMeasureName})" ;
        public bool HasImage => !string.IsNullOrEmpty(ImageUri);

        public string ItemDisplayName => NamePlusUnitOfMeasure;
        public string ItemDisplayDescription => ItemTypeName;

    }
}
