/*
 * Records log entries of three levels, always writing one line to the debug output and one
 * ClientLog row through the locked database connection. Every public method funnels into Write
 * with its level, so all entries share one format and one set of terminal IDs.
 */
using System;
using System.Diagnostics;
using System.IO;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Log
{
    /// <summary>
    /// Writes each entry to the debug output and to the ClientLog table, from which the sync
    /// uploads the entries not yet sent to the server.
    /// </summary>
    public class LogService : ILogService
    {
        private readonly IDatabaseConfig _databaseConfig;
        private readonly ISettings _settings;

        public LogService(IDatabaseConfig databaseConfig, ISettings settings)
        {
            _databaseConfig = databaseConfig;
            _settings = settings;
        }

        public void LogInfo(string info, string origin = null, string method = null) => Write(LogLevel.Info, info, null, origin, method);

        public void LogWarning(string warning, string origin = null, string method = null) => Write(LogLevel.Warning, warning, null, origin, method);

        /// <summary>
        /// The exception's Message becomes the entry's message, and its full ToString text, stack
        /// trace included, becomes the StackTrace column.
        /// </summary>
        public void LogException(Exception err, string origin = null, string method = null) => Write(LogLevel.Exception, err.Message, err.ToString(), origin, method);

        public void LogException(string exceptionMessage, string exceptionToString, string origin = null, string method = null) => Write(LogLevel.Exception, exceptionMessage, exceptionToString, origin, method);

        private void Write(LogLevel level, string message, string stackTrace, string origin, string method)
        {
            // Path.GetFileName keeps only the file name of the caller's path, so
            // "C:\src\Pages\Foo.cs" is logged as "Foo.cs".
            Debug.WriteLine($"{level} {Path.GetFileName(origin)}.{method}: {message}");
            // Before the terminal is registered, Registration can be null and the company,
            // location and terminal IDs are then stored as 0.
            var registration = _settings.Registration;
            // The row is inserted without awaiting, so the call returns only after the write.
            _databaseConfig.ConnectionWithLock.Insert(new ClientLog
            {
                CompanyID = registration?.CompanyID ?? 0,
                LocationID = registration?.LocationID ?? 0,
                TerminalID = registration?.TerminalID ?? 0,
                Source = Path.GetFileName(origin),
                CodeInfo = method,
                LogType = level.ToString(),
                Message = message,
                StackTrace = stackTrace,
                InsertTime = DateTimeOffsetExtensions.CurrentCroatianTimeWithOffset()
            });
        }
    }
}
