namespace Veltator.Prisanix.ClientV2.UI.Renderers
{
    /// <summary>
    /// An entry for amounts and quantities: numbers only, with decimals.
    /// </summary>
    public class CurrencyEntry : CustomEntry
    {
        public CurrencyEntry()
        {
            AllowOnlyNumber = true;
        }
    }
}
