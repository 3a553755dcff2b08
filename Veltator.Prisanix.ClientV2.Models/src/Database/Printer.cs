/*
 * Maps a saved printer that is identified for equality by DeviceID rather than by its
 * auto-increment ID and is shown with a device-type prefix.
 */
using SQLite;
using System.Collections.Generic;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("Printers")]
    public class Printer
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public PrinterDeviceType DeviceType { get; set; }
        public string DeviceID { get; set; }
        public string DeviceName { get; set; }

        /// <summary>
        /// Printers with the same DeviceID are equal even if their ID, type or name differ, and the
        /// hash also uses only DeviceID, so the two stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            Printer p = obj as Printer;
            if (p == null)
                return false;

            return p.DeviceID == this.DeviceID;
        }

        public override int GetHashCode()
        {
            return -1589004274 + EqualityComparer<string>.Default.GetHashCode(DeviceID);
        }

        /// <summary>
        /// Example: a BT device named "P1" gives "(BT) P1", and any type not listed gives the bare
        /// DeviceName.
        /// </summary>
        public override string ToString()
        {
            string prefix;

            switch (DeviceType) {
                case PrinterDeviceType.BT: prefix = "(BT) "; break;
                case PrinterDeviceType.USB: prefix = "(USB) "; break;
                case PrinterDeviceType.Integrated: prefix = "(integrated) "; break;
                default: prefix = ""; break;
            }

            return prefix + DeviceName;
        }
    }
}
