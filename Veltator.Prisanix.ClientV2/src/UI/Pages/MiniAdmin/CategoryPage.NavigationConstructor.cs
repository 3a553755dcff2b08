/*
 * Builds the category page's XAML-declared controls when the page is constructed.
 */
using Prism.Navigation;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.MiniAdmin
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CategoryPage : ContentPage
	{
		public CategoryPage(INavigationService navigationService)
		{
			// Must run before any XAML-named control is accessed.
			InitializeComponent();
		}
	}
}
