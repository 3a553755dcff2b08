using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.DataAccess.Interfaces
{
    /// <summary>
    /// The generic repository for the yearly invoice counters.
    /// </summary>
    public interface IInvoiceCounterRepository : IRepository<InvoiceCounter, int>
    {
    }
}
