/*
 * Declares logging at info, warning and exception level.
 */
using System;
using System.Runtime.CompilerServices;

namespace Veltator.Prisanix.ClientV2.Log
{
    public interface ILogService
    {
        /// <summary>
        /// When origin and method are omitted, CallerFilePath and CallerMemberName fill them with
        /// the caller's source file path and member name.
        /// </summary>
        void LogInfo(string info, [CallerFilePath] string origin = null, [CallerMemberName] string method = null);

        void LogWarning(string warning, [CallerFilePath] string origin = null, [CallerMemberName] string method = null);

        void LogException(Exception err, [CallerFilePath] string origin = null, [CallerMemberName] string method = null);

        /// <summary>
        /// Overload that takes the message and the ToString text as separate strings instead of an
        /// Exception object.
        /// </summary>
        void LogException(string exceptionMessage, string exceptionToString, [CallerFilePath] string origin = null, [CallerMemberName] string method = null);
    }
}
