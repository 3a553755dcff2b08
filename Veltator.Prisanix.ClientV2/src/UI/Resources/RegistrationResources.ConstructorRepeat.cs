/*
 * Code-behind for a compiled XAML resource dictionary; its constructor loads the resources
 * declared in the paired markup.
 */
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace Veltator.Prisanix.ClientV2.UI.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationResources : ResourceDictionary
    {   
        public RegistrationResources ()
        {
            // Generated from the XAML; skipping this call leaves the dictionary empty.
            InitializeComponent ();
        }
    }
}
