/*
 * Holds one picker choice: an int or string key, the text shown to the user and the object the
 * choice came from.
 */
namespace Veltator.Prisanix.ClientV2.Helpers
{
    public class CPKeyValue
    {
        public int IntKey { get; set; } = 0;
        public string StringKey { get; set; } = "";
        public string ShowValue { get; set; } = "";
        public object RecOrigin { get; set; } = "";

    }
}
