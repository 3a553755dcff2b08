// Stand-in for Telerik UI for Xamarin's side drawer (Telerik.XamarinForms.Primitives.RadSideDrawer,
// SideDrawer.SideDrawerLocation, SideDrawerTransitionType): MainContent fills the view; while
// IsOpen, DrawerContent is shown DrawerLength wide (or high) at DrawerLocation, over the main
// content (SlideInOnTop) or pushing it aside (Push), with a black layer of
// DrawerTransitionFadeOpacity between them. Opening and closing raise DrawerOpened and
// DrawerClosed; with gestures enabled, a swipe towards the drawer's edge closes it. The drawer
// moves at once: DrawerTransitionDuration is kept for callers that wait for the transition.
using System;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public static class SideDrawer
    {
        /// <summary>
        /// This stub has no Top value, unlike Telerik's enum, which also places the drawer at the
        /// top.
        /// </summary>
        public enum SideDrawerLocation
        {
            Left,
            Right,
            Bottom
        }
    }

    /// <summary>
    /// Only two transitions exist here, while Telerik's enum has more, such as Reveal and
    /// SlideAlong.
    /// </summary>
    public enum SideDrawerTransitionType
    {
        Push,
        SlideInOnTop
    }

    public class RadSideDrawer : Grid
    {
        public static readonly BindableProperty MainContentProperty =
            BindableProperty.Create(nameof(MainContent), typeof(View), typeof(RadSideDrawer), propertyChanged: Arrange);

        public static readonly BindableProperty DrawerContentProperty =
            BindableProperty.Create(nameof(DrawerContent), typeof(View), typeof(RadSideDrawer), propertyChanged: Arrange);

        public static readonly BindableProperty DrawerLengthProperty =
            BindableProperty.Create(nameof(DrawerLength), typeof(double), typeof(RadSideDrawer), 250d, propertyChanged: Arrange);

        public static readonly BindableProperty DrawerLocationProperty =
            BindableProperty.Create(nameof(DrawerLocation), typeof(SideDrawer.SideDrawerLocation), typeof(RadSideDrawer),
                SideDrawer.SideDrawerLocation.Left, propertyChanged: Arrange);

        public static readonly BindableProperty DrawerTransitionTypeProperty =
            BindableProperty.Create(nameof(DrawerTransitionType), typeof(SideDrawerTransitionType), typeof(RadSideDrawer),
                SideDrawerTransitionType.SlideInOnTop, propertyChanged: Arrange);

        public static readonly BindableProperty DrawerTransitionDurationProperty =
            BindableProperty.Create(nameof(DrawerTransitionDuration), typeof(double), typeof(RadSideDrawer), 0.3);

        private readonly ContentView _drawerHost = new ContentView();
        private readonly BoxView _fade = new BoxView { Color = Color.Black, Opacity = 0.5 };
        private readonly SwipeGestureRecognizer _swipe = new SwipeGestureRecognizer();
        private bool _isOpen;
        private bool _areGesturesEnabled;

        public RadSideDrawer()
        {
            // A swipe only closes the drawer here, and only while it is open, since the recognizer
            // sits on the drawer host; Telerik's drawer also opens on a swipe from its edge when
            // gestures are enabled.
            _swipe.Swiped += (s, e) => IsOpen = false;
        }

        public event EventHandler DrawerOpened;

        public event EventHandler DrawerClosed;

        public View MainContent
        {
            get { return (View)GetValue(MainContentProperty); }
            set { SetValue(MainContentProperty, value); }
        }

        public View DrawerContent
        {
            get { return (View)GetValue(DrawerContentProperty); }
            set { SetValue(DrawerContentProperty, value); }
        }

        public double DrawerLength
        {
            get { return (double)GetValue(DrawerLengthProperty); }
            set { SetValue(DrawerLengthProperty, value); }
        }

        public SideDrawer.SideDrawerLocation DrawerLocation
        {
            get { return (SideDrawer.SideDrawerLocation)GetValue(DrawerLocationProperty); }
            set { SetValue(DrawerLocationProperty, value); }
        }

        public SideDrawerTransitionType DrawerTransitionType
        {
            get { return (SideDrawerTransitionType)GetValue(DrawerTransitionTypeProperty); }
            set { SetValue(DrawerTransitionTypeProperty, value); }
        }

        public double DrawerTransitionDuration
        {
            get { return (double)GetValue(DrawerTransitionDurationProperty); }
            set { SetValue(DrawerTransitionDurationProperty, value); }
        }

        public double DrawerTransitionFadeOpacity
        {
            get { return _fade.Opacity; }
            set { _fade.Opacity = value; }
        }

        public bool AreGesturesEnabled
        {
            get { return _areGesturesEnabled; }
            set { _areGesturesEnabled = value; Arrange(this, null, null); }
        }

        /// <summary>
        /// IsOpen is a plain property in this stub, so it can't be bound, unlike Telerik's, which
        /// is bindable.
        /// </summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                if (_isOpen == value)
                    return;
                _isOpen = value;
                Arrange(this, null, null);
                (value ? DrawerOpened : DrawerClosed)?.Invoke(this, EventArgs.Empty);
            }
        }

        private static void Arrange(BindableObject bindable, object oldValue, object newValue)
        {
            var drawer = (RadSideDrawer)bindable;
            var location = drawer.DrawerLocation;
            var length = drawer.DrawerLength;
            var bottom = location == SideDrawer.SideDrawerLocation.Bottom;
            var host = drawer._drawerHost;
            host.Content = drawer.DrawerContent;
            host.WidthRequest = bottom ? -1 : length;
            host.HeightRequest = bottom ? length : -1;
            host.HorizontalOptions = location == SideDrawer.SideDrawerLocation.Left ? LayoutOptions.Start
                : location == SideDrawer.SideDrawerLocation.Right ? LayoutOptions.End : LayoutOptions.Fill;
            host.VerticalOptions = bottom ? LayoutOptions.End : LayoutOptions.Fill;
            drawer._swipe.Direction = location == SideDrawer.SideDrawerLocation.Left ? SwipeDirection.Left
                : location == SideDrawer.SideDrawerLocation.Right ? SwipeDirection.Right : SwipeDirection.Down;
            host.GestureRecognizers.Clear();
            if (drawer._areGesturesEnabled)
                host.GestureRecognizers.Add(drawer._swipe);

            var main = drawer.MainContent;
            var push = drawer._isOpen && drawer.DrawerTransitionType == SideDrawerTransitionType.Push;
            drawer.Children.Clear();
            if (main != null)
            {
                main.TranslationX = push && !bottom ? (location == SideDrawer.SideDrawerLocation.Left ? length : -length) : 0;
                main.TranslationY = push && bottom ? -length : 0;
                drawer.Children.Add(main);
            }
            if (!drawer._isOpen)
                return;
            drawer.Children.Add(drawer._fade);
            drawer.Children.Add(host);
        }
    }
}
