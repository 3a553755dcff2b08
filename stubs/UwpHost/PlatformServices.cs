// Stand-ins for 006's Uwp.Services.VersionService (the version of the app package, here of the
// app's assembly) and for the platform's migration from the old client and on-screen keyboard
// helper: the old client is its registration in a file of the data folder, and there is no
// on-screen keyboard to hide.
using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace UwpHost
{
    public class VersionService : IVersionService
    {
        public Version GetVersion()
        {
            return typeof(IVersionService).Assembly.GetName().Version;
        }
    }

    /// <summary>
    /// The old client counts as installed while the data folder holds its registration,
    /// OldClientRegistration.json ({"CompanyID": …, "LocationID": …, "TerminalID": …,
    /// "RegistrationKey": "…"}); the check hands it to the app as ISettings.Registration, not
    /// stored, and removing the old client deletes the file.
    /// </summary>
    public class MigrationService : IMigrationService
    {
        private readonly ISettings _settings;

        public MigrationService(ISettings settings)
        {
            _settings = settings;
        }

        private static string OldClient => Path.Combine(Environment.GetEnvironmentVariable(Host.DataDirVariable), "OldClientRegistration.json");

        public Task<MigrationOperationResult> MigrationCheck()
        {
            if (!File.Exists(OldClient))
                return NoOldClient();
            var registration = JsonSerializer.Deserialize<Registration>(File.ReadAllText(OldClient));
            if (registration.CompanyID == 0 || registration.LocationID == 0 || registration.TerminalID == 0 || string.IsNullOrEmpty(registration.RegistrationKey))
                return Task.FromResult(new MigrationOperationResult { Success = false, Message = "Registracija starog klijenta nije potpuna." });
            _settings.Registration = registration;
            return Task.FromResult(new MigrationOperationResult { Success = true });
        }

        public Task<MigrationOperationResult> MigrationUninstalOld()
        {
            File.Delete(OldClient);
            return Task.FromResult(new MigrationOperationResult { Success = true, Message = "Stari klijent je uklonjen." });
        }

        public Task<bool> IsMigrationPossible()
        {
            return Task.FromResult(File.Exists(OldClient));
        }

        public Task<bool> IsUninstallPossible()
        {
            return Task.FromResult(File.Exists(OldClient));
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
