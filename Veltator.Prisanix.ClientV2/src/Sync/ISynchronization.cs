/*
 * Declares the synchronization contract: a Sync call, per-document sync of invoices and quotations
 * by client ID, dirty marking, and terminal closure. It also exposes state such as last sync time
 * and result, server time, and lifecycle flags.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Veltator.Prisanix.ClientV2.Sync
{
    public interface ISynchronization
    {
        /// <summary>
        /// force defaults to true when the caller passes no argument.
        /// </summary>
        Task<SyncResult> Sync(bool force = true);

        Task<string> SyncInvoice(string clientID);

        Task<string> SyncQuotation(string clientID);

        DateTimeOffset? LastSyncTime { get; }

        SyncResult LastSyncResult { get; }

        string SyncErrorMessage { get; }

        bool CancelSync { get; set; }

        DateTimeOffset? ServerTime { get; }

        bool ServerTimeError { get; }

        ISettings LoadSettings();

        void MarkDirty(string clientID);

        void MarkDirtyQuotation(string clientID);

        Task<int> CloseTerminal();

        Task<Models.TerminalClosureSummary> GetTerminalClosureSummary();

        /// <summary>
        /// Callers that acquire these same shared SemaphoreSlim instances exclude one another, one
        /// for invoice counters and one for quotation counters.
        /// </summary>
        SemaphoreSlim InvoiceCountersSemaphore { get; }

        SemaphoreSlim QuotationsCountersSemaphore { get; }

        /// <summary>
        /// The internal set lets any caller read this flag but lets only code in the declaring
        /// assembly write it.
        /// </summary>
        bool IsBackgroundSyncAllowed { get; internal set; }

        bool IsRunning { get; set; }

        bool ApplicationSuspending { get; set; }

        bool ApplicationResumed { get; set; }

        bool ShouldSyncEuro { get; }
    }
}
