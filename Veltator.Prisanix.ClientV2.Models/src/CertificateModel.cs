/*
 * Extends Certificate with three state flags that callers set; nothing here computes them.
 */
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class CertificateModel : Certificate
    {
        public bool IsCurrent { get; set; }
        public bool IsExpiring { get; set; }
        public bool HasExpired { get; set; }
    }
}
