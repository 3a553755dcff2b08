/*
 * Code-behind for a resource dictionary whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportResources : ResourceDictionary
    {
        public ReportResources()
        {
            // Fills the dictionary from its XAML; without this call it stays empty.
            InitializeComponent();
        }
    }
}
