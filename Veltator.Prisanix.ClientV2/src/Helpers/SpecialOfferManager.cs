/*
 * Keeps the special offers from the local database in memory and prices items against the ones
 * currently active. Init loads once and reloads whenever the Items or SpecialOffers table finishes
 * syncing; loadData reads every offer with its item, location and trigger rows, swaps the list in,
 * then calls updateStatus. updateStatus rebuilds the discount state, either one all-items percent
 * or a map of per-item entries, publishes SpecialOffersEvent and arms a one-shot timer for the
 * next offer change. ApplySpecialOffers reads that state, so its prices follow the last
 * recomputation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CloneExtensions;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Prism.Events;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public class SpecialOfferManager : ISpecialOfferManager
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IDatabaseConfig _databaseConfig;

        /// <summary>
        /// Replaced as a whole by each load, and only after all child rows are read, so readers see
        /// either the previous list or the complete new one.
        /// </summary>
        public List<SpecialOffer> SpecialOffers { get; private set; }

        /// <summary>
        /// Serialises updateStatus runs that come from loads and from timer callbacks.
        /// </summary>
        private object locker = new();
        /// <summary>
        /// Keyed by item ID, so an item may appear in only one active offer at a time. When a second
        /// active offer lists the same item, the later offer's entry replaces the earlier one.
        /// </summary>
        private Dictionary<int, SpecialOfferItems> offeredItems = new();
        /// <summary>
        /// Bumped by each updateStatus; a timer acts only if the generation it captured is still
        /// current, so only the newest timer recomputes.
        /// </summary>
        private int timerGeneration;
        /// <summary>
        /// Set when an active offer applies to all items; ApplySpecialOffers then uses this percent
        /// and ignores the per-item entries.
        /// </summary>
        private decimal? allItemsDiscountPercent = null;
        private int? allItemsDiscountPercentOfferID = null;

        public SpecialOfferManager(IEventAggregator eventAggregator, IDatabaseConfig databaseConfig)
        {
            _eventAggregator = eventAggregator;
            _databaseConfig = databaseConfig;
        }

        public async Task Init()
        {
            // subscribe to any changes to database tables 'Items' and 'SpecialOffers'
            _eventAggregator.GetEvent<SyncTableFinishedEvent>().Subscribe(async (arg) =>
            {
                // Each matching table sync reloads all offers; every reload arms a new timer,
                // and the ones armed before it then do nothing.
                if (arg == "Items" || arg == "SpecialOffers") await loadData();
            });

            await loadData();
        }

        private async Task loadData()
        {
            var specialOffers = await _databaseConfig.AsyncConnection.Table<SpecialOffer>().ToListAsync();

            foreach (var so in specialOffers)
            {
                so.SpecialOffers_Items =
                    await _databaseConfig.AsyncConnection.Table<SpecialOfferItems>()
                    .Where(x => x.SpecialOfferID == so.ID)
                    .ToListAsync();
                so.SpecialOffers_Locations =
                    await _databaseConfig.AsyncConnection.Table<SpecialOfferLocations>()
                    .Where(x => x.SpecialOfferID == so.ID)
                    .ToListAsync();
                so.SpecialOffers_Triggers =
                    await _databaseConfig.AsyncConnection.Table<SpecialOfferTriggers>()
                    .Where(x => x.SpecialOfferID == so.ID)
                    .ToListAsync();
            }

            SpecialOffers = specialOffers;
            updateStatus();
        }

        private bool updateStatus()
        {
            lock (locker)
            {
                try
                {
                    var activeOffers = GetActiveOffers();

                    offeredItems.Clear();
                    allItemsDiscountPercent = null;
                    allItemsDiscountPercentOfferID = null;

                    // Offers are taken in list order. The first all-items offer sets the percent
                    // and ends the loop, so offers after it add no item entries; entries from
                    // offers before it stay in the map but go unused while the percent is set.
                    foreach (var offer in activeOffers)
                    {
                        if (offer.AppliesToAllItems)
                        {
                            allItemsDiscountPercent = offer.DiscountPercent;
                            allItemsDiscountPercentOfferID = offer.ID;
                            break;
                        }

                        allItemsDiscountPercent = null;
                        allItemsDiscountPercentOfferID = null;

                        offer.SpecialOffers_Items.ToList().ForEach(it => offeredItems[it.ItemID] = it);
                    }
                }
                finally
                {
                    // obavijesti zainteresirane strane
                    _eventAggregator.GetEvent<SpecialOffersEvent>().Publish();

                    // This block runs in finally, so even when computing the offers throws,
                    // subscribers are notified and another recomputation is scheduled. The timer
                    // waits until the earliest change within 24 hours plus one second, e.g. a
                    // change at 14:00:00 with the time now 13:30:00 gives 30 min 1 s; with no such
                    // change it waits 6 hours.
                    var changeTime = GetNextOfferChangeTimeWithin24h()?.DateTime;
                    var interval = changeTime.HasValue ? (changeTime.Value - DateTimeOffsetExtensions.CurrentCroatianTime()).Add(new TimeSpan(0, 0, 1)) : new TimeSpan(6, 0, 0);
                    // Captured for this timer and compared when it fires; see timerGeneration.
                    var generation = ++timerGeneration;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // ponovo pokreni za 24 sata ili manje
                        Device.StartTimer(interval, () =>
                        {
                            // Returning false makes the timer fire only once; the next timer is
                            // armed by the updateStatus it calls.
                            if (generation == timerGeneration) updateStatus();
                            return false;
                        });
                    });
                }

                return false;
            }
        }

        /// <summary>
        /// Returns a clone of each item with its discount fields filled in; only the clones are
        /// changed.
        /// </summary>
        public IEnumerable<ItemModel> ApplySpecialOffers(IEnumerable<ItemModel> items)
        {
            List<ItemModel> newItems = new();

            foreach (var item in items)
            {
                var newItem = item.GetClone();
                newItems.Add(newItem);

                // Start from the retail price, so items with no offer come out undiscounted.
                newItem.DiscountedPrice = newItem.RetailPrice;

                if (allItemsDiscountPercent.HasValue)
                {
                    // An all-items percent wins over any per-item entry: retail 10.00 at 15% gives
                    // 8.50 and a discount amount of 1.50.
                    newItem.DiscountedPrice = CalcPercentageDiscount(newItem.RetailPrice, allItemsDiscountPercent.Value);
                    newItem.DiscountAmount = newItem.RetailPrice - newItem.DiscountedPrice;
                    newItem.DiscountPercent = allItemsDiscountPercent.Value;
                    newItem.SpecialOfferID = allItemsDiscountPercentOfferID;
                }
                else if (offeredItems.ContainsKey(item.ID))
                {
                    var itemOffer = offeredItems[item.ID];

                    // A positive fixed price replaces both prices: retail 10.00 with an offer
                    // price of 7.99 gives 7.99 for each, and the discount amount and percent keep
                    // their cloned values.
                    if (itemOffer.DiscountedPrice > 0)
                    {
                        // specijalna cijena artikla
                        newItem.DiscountedPrice = itemOffer.DiscountedPrice;
                        // apliciramo specijalnu cijenu na artikl trajno
                        newItem.RetailPrice = newItem.DiscountedPrice;
                    }
                    else
                    {
                        // A positive amount is subtracted from the retail price; otherwise the
                        // offer's percent applies. For example, retail 10.00 less 2.00 gives 8.00.
                        if (itemOffer.DiscountAmount > 0)
                            newItem.DiscountedPrice -= itemOffer.DiscountAmount;
                        else
                            newItem.DiscountedPrice = CalcPercentageDiscount(newItem.RetailPrice, itemOffer.DiscountPercent);

                        newItem.DiscountAmount = newItem.RetailPrice - newItem.DiscountedPrice;
                        // When the offer carries no percent but a discount resulted, the percent
                        // is derived below: 8.00 from 10.00 gives (1 − 0.8) × 100 = 20.00.
                        newItem.DiscountPercent = itemOffer.DiscountPercent;

                        // po potrebi izračunaj postotak aktivne promocije
                        if (newItem.DiscountPercent == 0 && newItem.DiscountAmount != 0)
                            newItem.DiscountPercent = Math.Round((1m - (newItem.DiscountedPrice / newItem.RetailPrice)) * 100m, 2, MidpointRounding.AwayFromZero);
                    }

                    // Set in both branches, so the clone records which offer priced it.
                    newItem.SpecialOfferID = itemOffer.SpecialOfferID;
                }
            }

            return newItems;
        }

        private static decimal CalcPercentageDiscount(decimal originalValue, decimal percentage)
        {
            // Rounds to cents with halves away from zero: 19.99 at 12.5% is 17.49125, giving
            // 17.49, and 20.01 at 50% is 10.005, giving 10.01.
            return Math.Round(originalValue * (1.0m - (percentage / 100.0m)), 2, MidpointRounding.AwayFromZero);
        }

        private DateTimeOffset? GetNextOfferChangeTimeWithin24h()
        {
            // The earliest non-null change time over all loaded offers, active or not; null when
            // no offer has one.
            var timeOrNull = SpecialOffers
                .Select(so => so.NextChangeWithin24h)
                .Where(nc => nc != null)
                .OrderBy(nc => nc)
                .FirstOrDefault();

            return timeOrNull != null ? (DateTimeOffset)timeOrNull : null;
        }

        private List<SpecialOffer> GetActiveOffers()
        {
            // IsCurrentlyActive is read at call time, which is why the timer reruns updateStatus
            // at change times.
            var activeOffers = SpecialOffers
                .Where(so => so.IsCurrentlyActive)
                .ToList();

            return activeOffers;
        }
    }
}
