/*
 * Exposes a list of special offers, an asynchronous Init, and ApplySpecialOffers, which takes a
 * sequence of items and returns a sequence of items with the offers applied.
 */
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public interface ISpecialOfferManager
    {
        List<SpecialOffer> SpecialOffers { get; }

        Task Init();

        IEnumerable<ItemModel> ApplySpecialOffers(IEnumerable<ItemModel> items);
    }
}
