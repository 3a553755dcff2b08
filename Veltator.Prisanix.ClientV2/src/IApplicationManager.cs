/*
 * Contract for application-wide state shared across the client. It covers network status, the
 * database helper, printer and settings, the current page with its change event, and a set of
 * settable flags for unsynced data, terminal mode and pending updates.
 */
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.Database;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2
{
    public interface IApplicationManager
    {
        NetworkStatus NetworkStatus { get; set; }
        DatabaseHelper DatabaseHelper { get; }
        string CurrentPage { get; set; }
        event System.EventHandler<string> CurrentPageChanged;
        bool RecoveryMode { get; set; }
        Printer Printer { get; }
        PrinterSetting PrinterSettings { get; }
        LocalAppSetting LocalAppSettings { get; set; }
        bool HasUnsyncedInvoices { get; set; }
        bool HasUnsyncedQuotations { get; set; }
        bool InvoiceHasItems { get; set; }
        bool IsTerminalEnabled { get; set; }
        /// <summary>
        /// The five update flags are independent settable bools, so this contract alone does not
        /// stop combinations such as silent and mandatory both being true.
        /// </summary>
        bool ApplicationUpdateAvailable { get; set; }
        bool ApplicationSilentUpdateAvailable { get; set; }
        bool ApplicationMandatoryUpdateAvailable { get; set; }
        bool ApplicationMandatoryUpdateDelayed { get; set; }
        bool ApplicationRestartRequired { get; set; }

        Task<bool> HandleApplicationExitAsync();

        /// <summary>
        /// These three are get-only, unlike most members here, so consumers can read them but not
        /// set them through this interface.
        /// </summary>
        bool IsDialogShown { get; }
        WindowSize WindowSize { get; }
        bool IsAppDestroyed { get; }
        TerminalModeType TerminalMode { get; set; }
    }
}
