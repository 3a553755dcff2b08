/*
 * Describes one document attached to a company subscription: its type, name and extension, storage
 * path and URI, insertion time and the validity period from ValidFrom to ValidTo. All members are
 * plain settable properties with no logic.
 */
using System;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class SubscriptionDocument
    {
        public int ID { get; set; }
        public int CompanyID { get; set; }
        public string CompanyName { get; set; }
        public int DocumentTypeID { get; set; }
        public string DocumentTypeName { get; set; }
        public string Extension { get; set; }
        public DateTimeOffset InsertTime { get; set; }
        public string Name { get; set; }
        public string RelativePath { get; set; }
        public int SubscriptionID { get; set; }
        public string Uri { get; set; }
        public DateTimeOffset ValidFrom { get; set; }
        public DateTimeOffset ValidTo { get; set; }
    }
}
