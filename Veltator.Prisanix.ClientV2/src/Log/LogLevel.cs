/*
 * Log severity ordered by value, from Info at 0 to Exception at 2.
 */
using System;

namespace Veltator.Prisanix.ClientV2.Log
{
    public enum LogLevel
    {
        Info = 0,
        Warning = 1,
        Exception = 2
    }
}
