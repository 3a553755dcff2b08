/*
 * Hooks a view's event by name through reflection and, each time it fires, passes the event args
 * to every action in Actions in order. Attaching first copies the view's binding context into the
 * actions and keeps it copied on every later change, then subscribes. Detaching undoes both, using
 * the same stored delegate.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Behaviors
{
    /// <summary>
    /// Runs its actions when the view raises the event named EventName. The actions take the
    /// view's binding context, so their bindings resolve against the page's view model.
    /// </summary>
    [ContentProperty(nameof(Actions))]
    public class EventHandlerBehavior : Behavior<VisualElement>
    {
        private EventInfo eventInfo;
        private Delegate handler;

        public string EventName { get; set; }

        public IList<InvokeCommandAction> Actions { get; } = new List<InvokeCommandAction>();

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.BindingContextChanged += OnBindingContextChanged;
            // Called once by hand so the actions get the context the view already has, not only
            // later changes.
            OnBindingContextChanged(bindable, EventArgs.Empty);

            eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            // OnEvent is rebound to the event's own handler type, so events declared with a
            // narrower args type can be hooked too.
            handler = new EventHandler<EventArgs>(OnEvent).GetMethodInfo().CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            eventInfo.RemoveEventHandler(bindable, handler);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            foreach (var action in Actions)
                action.BindingContext = ((BindableObject)sender).BindingContext;
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (var action in Actions)
                action.Execute(e);
        }
    }
}
