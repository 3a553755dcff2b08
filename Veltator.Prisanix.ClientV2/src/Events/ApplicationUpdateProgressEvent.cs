/*
 * Prism event carrying one double value to every subscriber on publish.
 */
using Prism.Events;

namespace Veltator.Prisanix.ClientV2.Events
{
    public class ApplicationUpdateProgressEvent : PubSubEvent<double>
    {
        public ApplicationUpdateProgressEvent()
        {
        }
    }
}
