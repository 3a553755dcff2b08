/*
 * Bundles an item being edited with its part rows; the constructor starts a blank ItemModel with
 * its tax group and unit IDs set to -1, no category and no parts.
 */
using System.Collections.Generic;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class ItemEditModel
    {
        public ItemEditModel()
        {
            Item = new ItemModel();
            Item.TaxGroupID = -1;
            Item.UnitOfMeasureID = -1;
            Item.CategoryID = null;
            ItemParts = new List<ItemPartEditData>();
        }

        public ItemModel Item { get; set; }
        public List<ItemPartEditData> ItemParts { get; set; }

        public bool KeepBasicData { get; set; }

    }
}
