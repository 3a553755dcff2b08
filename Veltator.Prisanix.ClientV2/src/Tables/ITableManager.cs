/*
 * Declares table handling for the terminal: selecting, saving, cancelling and resetting tables,
 * adding or removing them, and exposing display and invoice lists.
 */
using Veltator.Prisanix.ClientV2.Models;
using System.Collections.Generic;

namespace Veltator.Prisanix.ClientV2.Tables
{
    public interface ITableManager
    {
        bool SaveTable();

        /// <summary>
        /// Selection goes by table ID, while AddTable and RemoveTable take a table number.
        /// </summary>
        bool SelectTable(int tableID);

        void ResetCurrent();

        void ResetAll();

        bool CancelTable();

        List<Table> TableDisplayList { get; }

        TerminalItemList DisplayList { get; set; }

        void GetTableData();

        List<TerminalItemList> InvoiceList { get; set; }

        void AddTable(int tableNumber);

        void RemoveTable(int tableNumber);

        int CurrentTableNumber { get; }

        bool HasActiveTables { get; }
    }
}
