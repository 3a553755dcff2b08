// Stand-in for Telerik UI for Xamarin's list view enums (Telerik.XamarinForms.DataControls.ListView):
// how rows are selected and when more items are asked for.
namespace Telerik.XamarinForms.DataControls.ListView
{
    public enum SelectionMode
    {
        None
    }

    public enum LoadOnDemandMode
    {
        Automatic
    }
}
