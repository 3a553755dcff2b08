/*
 * A ResourceDictionary whose entries come from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogsResources : ResourceDictionary
	{
		public DialogsResources ()
		{
			// Loads the XAML-defined entries into this dictionary.
			InitializeComponent ();
		}
	}
}
