/*
 * Signals a failure to generate a protection code. It derives from CryptographicException, so
 * handlers for that base type also catch it.
 */
using System;
using System.Security.Cryptography;

namespace Veltator.Prisanix.ClientV2.Security
{
    public class ProtectionCodeGenerationException : CryptographicException
    {
        public ProtectionCodeGenerationException()
            : base()
        { }

        public ProtectionCodeGenerationException(string message)
            : base(message)
        { }

        public ProtectionCodeGenerationException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// The message is taken from innerException, so this constructor needs a non-null argument.
        /// </summary>
        public ProtectionCodeGenerationException(Exception innerException)
            : base(innerException.Message, innerException)
        { }
    }
}
