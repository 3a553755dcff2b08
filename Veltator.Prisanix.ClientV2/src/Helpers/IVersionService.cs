/*
 * Declares one method that returns the version as a System.Version.
 */
using System;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public interface IVersionService
    {
        Version GetVersion();
    }
}
