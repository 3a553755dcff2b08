/*
 * Pairs an Invoice with its tags: TagsText lists the tag names after "Oznake: ", separated by
 * commas, and HasTags treats a null list as empty.
 */
using System.Collections.Generic;
using System.Linq;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class InvoiceWithTagsModel
    {
        public Invoice Invoice { get; set; }
        public List<Tag> Tags { get; set; }
        public bool HasTags => Tags?.Count > 0;
        public string TagsText => $"Oznake: {string.Join(", ", Tags.Select(x => x.Name))}";
    }
}
