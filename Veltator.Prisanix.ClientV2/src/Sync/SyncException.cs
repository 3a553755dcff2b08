using System;

namespace Veltator.Prisanix.ClientV2.Sync
{
    /// <summary>
    /// A sync with the server failed; the message says why.
    /// </summary>
    public class SyncException : Exception
    {
        public SyncException(string message)
            : base(message) { }

        public SyncException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
