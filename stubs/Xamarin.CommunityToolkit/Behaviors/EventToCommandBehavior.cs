// Stand-in for Xamarin.CommunityToolkit's EventToCommandBehavior: the named event of the view
// runs Command, with CommandParameter or else the event's arguments.
using System;
using System.Reflection;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class EventToCommandBehavior : BaseBehavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            // EventName is read once here; XCT's behavior also rebinds when it changes and skips a
            // blank name.
            var eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            var handler = GetType().GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);
            eventInfo.AddEventHandler(bindable, Delegate.CreateDelegate(eventInfo.EventHandlerType, this, handler));
        }

        protected virtual void OnEvent(object sender, EventArgs eventArgs)
        {
            ExecuteCommand(eventArgs);
        }
    }
}
