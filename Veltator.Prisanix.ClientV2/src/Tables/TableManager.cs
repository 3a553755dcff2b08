using System.Collections.Generic;
using System.Linq;
using Veltator.Prisanix.ClientV2.Models;

namespace Veltator.Prisanix.ClientV2.Tables
{
    /// <summary>
    /// The terminal's tables: each table keeps its own cart while the cashier serves another, and
    /// DisplayList is the cart on screen. Table 0 is the sale without a table. Items added since a
    /// table was last saved are marked IsTableNew by whoever adds them; saving clears the mark.
    /// </summary>
    public class TableManager : ITableManager
    {
        private readonly IApplicationManager _applicationManager;

        public List<Table> TableDisplayList { get; private set; } = new List<Table>();
        public TerminalItemList DisplayList { get; set; } = new TerminalItemList();
        public List<TerminalItemList> InvoiceList { get; set; } = new List<TerminalItemList>();
        public int CurrentTableNumber { get; private set; }
        public bool HasActiveTables => InvoiceList.Any(x => x.Count > 0);

        public TableManager(IApplicationManager applicationManager)
        {
            _applicationManager = applicationManager;
        }

        /// <summary>
        /// One entry per table of the local settings, with the total of what it holds; the
        /// first nine take the digit keys.
        /// </summary>
        public void GetTableData()
        {
            TableDisplayList = Enumerable.Range(1, _applicationManager.LocalAppSettings.NumberOfTables)
                .Select(number => new Table { ID = number, Code = number.ToString(), KeyboardShortcut = number < 10 ? (char?)(char)('0' + number) : null, Total = Find(number)?.Amount ?? 0 })
                .ToList();
        }

        public void AddTable(int tableNumber)
        {
            if (Find(tableNumber) == null)
                InvoiceList.Add(new TerminalItemList { TableNumber = tableNumber, IsNew = true });
        }

        public void RemoveTable(int tableNumber) => InvoiceList.RemoveAll(x => x.TableNumber == tableNumber);

        /// <summary>
        /// Puts a copy of the table's cart on screen, so that leaving it unsaved keeps the table
        /// as it was.
        /// </summary>
        public bool SelectTable(int tableID)
        {
            AddTable(tableID);
            var table = Find(tableID);
            DisplayList = new TerminalItemList { TableNumber = tableID, IsNew = table.IsNew };
            foreach (var item in table)
                DisplayList.Add(item);
            CurrentTableNumber = tableID;
            return true;
        }

        public bool SaveTable()
        {
            if (CurrentTableNumber == 0)
                return false;

            var table = Find(CurrentTableNumber);
            table.Clear();
            foreach (var item in DisplayList)
            {
                item.IsTableNew = false;
                table.Add(item);
            }
            table.IsNew = false;
            ResetCurrent();
            GetTableData();
            return true;
        }

        public bool CancelTable()
        {
            if (CurrentTableNumber == 0)
                return false;

            ResetCurrent();
            return true;
        }

        public void ResetCurrent()
        {
            DisplayList = new TerminalItemList();
            CurrentTableNumber = 0;
        }

        public void ResetAll()
        {
            InvoiceList.Clear();
            ResetCurrent();
            GetTableData();
        }

        private TerminalItemList Find(int tableNumber) => InvoiceList.FirstOrDefault(x => x.TableNumber == tableNumber);
    }
}
