// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.DataControls.ListView
// .ListViewTemplateCell: an item template's root that wraps the row's view (View, the content
// property). RadListView unwraps it.
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls.ListView
{
    public class ListViewTemplateCell : ViewCell
    {
    }
}
