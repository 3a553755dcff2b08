/*
 * Logs an exception from anywhere through the ILogService resolved from the Prism container,
 * tagged with the caller's file and member.
 */
using System;
using System.Runtime.CompilerServices;
using Prism.Ioc;
using Veltator.Prisanix.ClientV2.Log;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    /// <summary>
    /// Logs an exception through the application's ILogService.
    /// </summary>
    public static class LogHelpers
    {
        /// <summary>
        /// The caller-info attributes fill origin and method with the calling source file's path
        /// and member name.
        /// </summary>
        public static void LogException(this Exception exception, [CallerFilePath] string origin = null, [CallerMemberName] string method = null)
        {
            // The service is resolved on every call, so the container must already be set up.
            ContainerLocator.Container.Resolve<ILogService>().LogException(exception, origin, method);
        }
    }
}
