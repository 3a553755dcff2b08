/*
 * Prism event carrying a single bool value to each of its subscribers.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class PrinterStatusAvailableChanged : PubSubEvent<bool>
    {
        public PrinterStatusAvailableChanged()
        {
        }
    }
}
