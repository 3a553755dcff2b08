// Stand-in for Xamarin.CommunityToolkit's SetFocusOnEntryCompletedBehavior: completing an entry
// moves the focus to its NextElement.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public static class SetFocusOnEntryCompletedBehavior
    {
        public static readonly BindableProperty NextElementProperty =
            BindableProperty.CreateAttached("NextElement", typeof(VisualElement), typeof(SetFocusOnEntryCompletedBehavior), null, propertyChanged: OnNextElementChanged);

        public static VisualElement GetNextElement(BindableObject bindable) => (VisualElement)bindable.GetValue(NextElementProperty);

        public static void SetNextElement(BindableObject bindable, VisualElement value) => bindable.SetValue(NextElementProperty, value);

        private static void OnNextElementChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue == null && bindable is Entry entry)
                entry.Completed += (sender, e) => GetNextElement(entry)?.Focus();
        }
    }
}
