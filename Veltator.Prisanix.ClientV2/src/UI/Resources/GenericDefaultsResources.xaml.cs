/*
 * Resource dictionary whose entries come from its compiled XAML, loaded when an instance is
 * constructed.
 */
using Veltator.Prisanix.ClientV2.Common;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericDefaultsResources : ResourceDictionary
    {
        public GenericDefaultsResources()
        {
            // Without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
