/*
 * Defines a SQLite-mapped row in the ClientLog table that records one log entry with its session,
 * company, location and terminal, its source, type, message and stack trace, and a flag for
 * whether it was sent to the server.
 */
using SQLite;
using System;

namespace Veltator.Prisanix.ClientV2.Models.Database
{
    [Table("ClientLog")]
    public class ClientLog
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string SessionID { get; set; }
        public int CompanyID { get; set; }
        public int LocationID { get; set; }
        public int TerminalID { get; set; }
        public string Source { get; set; }
        public string LogType { get; set; }
        public string CodeInfo { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public DateTimeOffset InsertTime { get; set; }
        public bool IsSentToServer { get; set; }
    }
}
