/*
 * Internal value type that holds four public unsigned 32-bit fields, A to D.
 */
namespace Veltator.Prisanix.Web.Client.Security
{
    internal struct ABCDStruct
    {
        public uint A;

        public uint B;

        public uint C;

        public uint D;
    }
}
