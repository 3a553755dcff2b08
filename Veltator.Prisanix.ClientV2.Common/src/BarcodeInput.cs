namespace Veltator.Prisanix.ClientV2.Common
{
    /// <summary>
    /// A code read by the device's barcode scanner.
    /// </summary>
    public class BarcodeInput
    {
        public string Barcode { get; }

        public BarcodeInput(string barcode)
        {
            Barcode = barcode;
        }
    }
}
