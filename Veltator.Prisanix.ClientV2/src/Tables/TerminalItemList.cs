using System.Collections.ObjectModel;
using System.Linq;
using Veltator.Prisanix.ClientV2.Pages.Terminal;

namespace Veltator.Prisanix.ClientV2.Tables
{
    /// <summary>
    /// The cart of one restaurant table.
    /// </summary>
    public class TerminalItemList : ObservableCollection<TerminalItem>
    {
        public int TableNumber { get; set; }

        /// <summary>
        /// A cart not yet saved to its table.
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// The sum of the line amounts.
        /// </summary>
        public decimal Amount => this.Sum(x => x.Amount);
    }
}
