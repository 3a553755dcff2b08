/*
 * Resource dictionary whose entries come from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationResources : ResourceDictionary
    {
        public RegistrationResources()
        {
            // Loads the XAML-declared resources into this dictionary; until it runs, the
            // dictionary is empty.
            InitializeComponent();
        }
    }
}
