// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.Primitives.RadBorder: a content view
// with a border of BorderColor, BorderThickness wide on each side, that its content sits inside.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public class RadBorder : ContentView
    {
        private Thickness _borderThickness;

        public Color BorderColor { get; set; } = Color.Default;

        public Thickness BorderThickness
        {
            get { return _borderThickness; }
            set { _borderThickness = value; InvalidateMeasure(); }
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var border = BorderThickness;
            var size = base.OnMeasure(widthConstraint - border.HorizontalThickness, heightConstraint - border.VerticalThickness);
            var grow = new Size(border.HorizontalThickness, border.VerticalThickness);
            return new SizeRequest(size.Request + grow, size.Minimum + grow);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            var border = BorderThickness;
            base.LayoutChildren(x + border.Left, y + border.Top, width - border.HorizontalThickness, height - border.VerticalThickness);
        }
    }
}
