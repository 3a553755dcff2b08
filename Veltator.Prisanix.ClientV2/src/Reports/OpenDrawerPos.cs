/*
 * Produces a print job that holds only the drawer-open sequence, built at construction, with no
 * header, text or footer.
 */
using Veltator.Prisanix.ClientV2.Common.InvoiceBuilders;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.Reports
{
    public class OpenDrawerPos : PosReport
    {
        public OpenDrawerPos()
        {
            generate();
        }

        protected override void generate()
        {
            this.seqOpenDrawer();
        }
    }
}
