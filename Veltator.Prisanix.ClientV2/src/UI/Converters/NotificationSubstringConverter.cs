namespace Veltator.Prisanix.ClientV2.UI.Converters
{
    /// <summary>
    /// The one-line summary of a notification's message.
    /// </summary>
    public class NotificationSubstringConverter : SubstringConverter
    {
        protected override int Length => 50;
    }
}
