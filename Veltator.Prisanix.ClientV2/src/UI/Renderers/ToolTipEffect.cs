/*
 * Attached bindable properties let any view declare a tooltip, and a change handler adds or
 * removes the platform effect. Only IsVisible has a callback. When it becomes true, one
 * ToolTipRoutingEffect is attached; when it becomes false, that effect is detached. The other
 * properties are only stored on the view, for the platform side to read through the getters.
 */
using System.Linq;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Renderers
{
    /// <summary>
    /// A tooltip for any view: Text shown at Position, in its colours and margin. While IsVisible is true the view carries
    /// the tooltip effect, which the platform implements under the name "Veltator.ToolTipEffect".
    /// </summary>
    public static class ToolTipEffect
    {
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.CreateAttached("IsVisible", typeof(bool), typeof(ToolTipEffect), false, propertyChanged: OnIsVisibleChanged);

        public static readonly BindableProperty TextProperty =
            BindableProperty.CreateAttached("Text", typeof(string), typeof(ToolTipEffect), null);

        /// <summary>
        /// If Position is never set, the tooltip is placed at Bottom.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.CreateAttached("Position", typeof(ToolTipPosition), typeof(ToolTipEffect), ToolTipPosition.Bottom);

        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(ToolTipEffect), Color.Default);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.CreateAttached("TextColor", typeof(Color), typeof(ToolTipEffect), Color.Default);

        public static readonly BindableProperty MarginProperty =
            BindableProperty.CreateAttached("Margin", typeof(Thickness), typeof(ToolTipEffect), default(Thickness));

        public static string GetText(BindableObject view) => (string)view.GetValue(TextProperty);

        public static ToolTipPosition GetPosition(BindableObject view) => (ToolTipPosition)view.GetValue(PositionProperty);

        public static bool GetIsVisible(BindableObject view) => (bool)view.GetValue(IsVisibleProperty);

        public static Thickness GetMargin(BindableObject view) => (Thickness)view.GetValue(MarginProperty);

        private static void OnIsVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Other bindable objects are ignored, since only a View has an Effects collection.
            if (!(bindable is View view))
                return;

            // The existing effect is looked up first, so a true value never adds a second effect
            // and a false value removes only this type of effect.
            var effect = view.Effects.OfType<ToolTipRoutingEffect>().FirstOrDefault();
            if ((bool)newValue && effect == null)
                view.Effects.Add(new ToolTipRoutingEffect());
            else if (!(bool)newValue && effect != null)
                view.Effects.Remove(effect);
        }

        private class ToolTipRoutingEffect : RoutingEffect
        {
            /// <summary>
            /// RoutingEffect resolves this id to the platform effect registered under the same
            /// group and export name; if the two do not match, no platform effect is attached.
            /// </summary>
            public ToolTipRoutingEffect() : base("Veltator.ToolTipEffect")
            {
            }
        }
    }
}
