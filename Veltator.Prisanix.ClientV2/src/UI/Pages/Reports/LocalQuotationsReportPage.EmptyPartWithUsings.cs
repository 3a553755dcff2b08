using Veltator.Prisanix.ClientV2.Bindings;
using Veltator.Prisanix.ClientV2.Common.Models.Params;
using Veltator.Prisanix.ClientV2.Common.Services;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Reports;
using Veltator.Prisanix.ClientV2.UI.Components.Buttons;
using Veltator.Prisanix.ClientV2.UI.Components.DateTimePicker;
using Veltator.Prisanix.ClientV2.UI.ViewModels.ArticleContracts.Helpers;
using Veltator.Prisanix.ClientV2.UI.ViewModels.Invoices;
using Veltator.Prisanix.ClientV2.UI.ViewModels.Reports;
using Veltator.Prisanix.ClientV2.UiEvents.Args;
using Veltator.Prisanix.ClientV2.UiEvents.Concrete;
using Prism.Events;
using Telerik.XamarinForms.DataControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Veltator.Prisanix.ClientV2.UI.Components.Buttons.BasicActionButtonsView;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LocalQuotationsReportPage : ContentPage
	{
	}
}
