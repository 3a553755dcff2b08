// Stand-in for Telerik UI for Xamarin's list view item styles (Telerik.XamarinForms.DataControls
// .ListView.ItemStyle and ListViewItemStyle): the border line that RadListView draws on each row.
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls.ListView
{
    public class ItemStyle : BindableObject
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ItemStyle), Color.Default);

        public static readonly BindableProperty BorderLocationProperty =
            BindableProperty.Create(nameof(BorderLocation), typeof(Location), typeof(ItemStyle), Location.Bottom);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(ItemStyle), 0d);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public Location BorderLocation
        {
            get { return (Location)GetValue(BorderLocationProperty); }
            set { SetValue(BorderLocationProperty, value); }
        }

        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }
    }

    public class ListViewItemStyle : ItemStyle
    {
    }
}
