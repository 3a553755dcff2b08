/*
 * Builds a resource dictionary from its compiled XAML markup when constructed, so the entries
 * declared in that markup become available.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorsResources : ResourceDictionary
    {
        public ColorsResources()
        {
            InitializeComponent();
        }
    }
}
