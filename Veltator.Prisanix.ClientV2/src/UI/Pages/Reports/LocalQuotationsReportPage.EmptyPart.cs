using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocalQuotationsReportPage : ContentPage
    {
    }
}
