namespace Veltator.Prisanix.ClientV2
{
    /// <summary>
    /// Outcome of a sync with the server. The two successes mark the connection Online, the data
    /// errors mark it Offline; Pending and NoAuthentication leave it as it is.
    /// </summary>
    public enum SyncResult
    {
        Success = 0,
        SuccessWithExceptions = 1,
        /// <summary>
        /// Another sync is still running.
        /// </summary>
        Pending = 2,
        /// <summary>
        /// No session with the server, so nothing was synced.
        /// </summary>
        NoAuthentication = 3,
        DataOutOdDate = 4,
        DataCorrupted = 5,
        DataAlreadyExists = 6,
        DuplicateDataTable = 7,
        MissingTable = 8
    }
}
