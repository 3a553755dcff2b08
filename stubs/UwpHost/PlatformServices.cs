// Stand-ins for 006's Uwp.Services.VersionService (the version of the app package, here of the
// app's assembly) and for the platform's migration from the old client and on-screen keyboard
// helper: there is no old client here and no on-screen keyboard to hide.
using System;
using System.Threading.Tasks;
using Veltator.Prisanix.ClientV2.Helpers;

namespace UwpHost
{
    public class VersionService : IVersionService
    {
        public Version GetVersion()
        {
            return typeof(IVersionService).Assembly.GetName().Version;
        }
    }

    public class MigrationService : IMigrationService
    {
        public Task<MigrationOperationResult> MigrationCheck()
        {
            return NoOldClient();
        }

        public Task<MigrationOperationResult> MigrationUninstalOld()
        {
            return NoOldClient();
        }

        public Task<bool> IsMigrationPossible()
        {
            return Task.FromResult(false);
        }

        public Task<bool> IsUninstallPossible()
        {
            return Task.FromResult(false);
        }

        private static Task<MigrationOperationResult> NoOldClient()
        {
            return Task.FromResult(new MigrationOperationResult { Success = false, Message = "Stari klijent nije instaliran." });
        }
    }

    public class KeyboardHelperService : IKeyboardHelperService
    {
        public void HideKeyboard()
        {
        }
    }
}
