// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.DataControls.ListView
// .ListViewLinearLayout: rows one under the other, each ItemLength high when that is set.
namespace Telerik.XamarinForms.DataControls.ListView
{
    public class ListViewLinearLayout
    {
        public double ItemLength { get; set; } = -1;
    }
}
