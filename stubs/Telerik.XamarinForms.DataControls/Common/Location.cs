// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.Common.Location: the side of an item
// that a border is drawn on.
namespace Telerik.XamarinForms.Common
{
    public enum Location
    {
        Top,
        Bottom
    }
}
