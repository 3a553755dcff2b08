using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    /// <summary>
    /// One invoice of the server's list: time, number, amount, customer, its print and storno
    /// buttons (storno only while it isn't cancelled), and its tags below.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DVServerInvoicesReportCell : ContentView
    {
        public DVServerInvoicesReportCell()
        {
            InitializeComponent();
        }
    }
}
