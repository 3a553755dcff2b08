/*
 * Returns the installed app package's version, copying its four parts into a System.Version.
 */
using Veltator.Prisanix.ClientV2.Helpers;
using System;
using Windows.ApplicationModel;

namespace Veltator.Prisanix.ClientV2.Uwp.Services
{
    public class VersionService : IVersionService
    {
        public Version GetVersion()
        {
            var packageVersion = Package.Current.Id.Version;

            return new Version(packageVersion.Major, packageVersion.Minor, packageVersion.Build, packageVersion.Revision);
        }
    }
}
