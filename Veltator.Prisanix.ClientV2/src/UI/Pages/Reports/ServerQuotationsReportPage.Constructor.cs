using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Pages.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServerQuotationsReportPage : ContentPage
    {
        /// <summary>
        /// The list's rows and its header are the ones the other parts build.
        /// </summary>
        public ServerQuotationsReportPage()
        {
            InitializeComponent();
            listView.ItemTemplate = new DataTemplate(LoadDataTemplate);
            listView.HeaderTemplate = new DataTemplate(new HeaderTemplateLoader().LoadDataTemplate);
        }

        /// <summary>
        /// The search runs once the box is left.
        /// </summary>
        private void sbSearch_Unfocused(object sender, FocusEventArgs e)
        {
            ((ServerQuotationsReportPageViewModel)BindingContext).ExecuteSearchQuotation(sbSearch.Text);
        }
    }
}
