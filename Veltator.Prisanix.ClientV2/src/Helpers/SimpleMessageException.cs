/*
 * Exception whose Message is shown to the user as is; NetworkExceptionAlert logs it only when it
 * wraps an inner exception.
 */
using System;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public class SimpleMessageException : Exception
    {
        public SimpleMessageException()
        {
        }

        public SimpleMessageException(string message)
            : base(message) { }

        public SimpleMessageException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
