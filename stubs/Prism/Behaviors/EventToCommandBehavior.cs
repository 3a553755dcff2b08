// Stand-in for Prism.Forms' Prism.Behaviors.EventToCommandBehavior: runs a command when an event
// of the element it is attached to is raised.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    /// <summary>
    /// There is no EventArgsConverter or EventArgsConverterParameter here, which Prism's behavior
    /// has for turning the event args into the command parameter.
    /// </summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsParameterPathProperty =
            BindableProperty.Create(nameof(EventArgsParameterPath), typeof(string), typeof(EventToCommandBehavior));

        private VisualElement _associatedObject;
        private EventInfo _eventInfo;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public string EventArgsParameterPath
        {
            get => (string)GetValue(EventArgsParameterPathProperty);
            set => SetValue(EventArgsParameterPathProperty, value);
        }

        /// <summary>
        /// The behavior binds against the element's BindingContext.
        /// </summary>
        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnElementBindingContextChanged;
            AddEventHandler(EventName);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            RemoveEventHandler();
            bindable.BindingContextChanged -= OnElementBindingContextChanged;
            BindingContext = null;
            _associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnElementBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _associatedObject.BindingContext;
        }

        private static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            if (behavior._associatedObject == null)
                return;
            behavior.RemoveEventHandler();
            behavior.AddEventHandler((string)newValue);
        }

        private void AddEventHandler(string eventName)
        {
            if (string.IsNullOrEmpty(eventName))
                return;
            _eventInfo = _associatedObject.GetType().GetRuntimeEvent(eventName)
                ?? throw new ArgumentException($"EventToCommandBehavior: can't find the event {eventName} of {_associatedObject.GetType()}");
            _handler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEventRaised)).CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(_associatedObject, _handler);
        }

        private void RemoveEventHandler()
        {
            _eventInfo?.RemoveEventHandler(_associatedObject, _handler);
            _eventInfo = null;
        }

        /// <summary>
        /// The parameter is CommandParameter, else the value at EventArgsParameterPath in the event
        /// args (for example "Item"), else the event args.
        /// </summary>
        private void OnEventRaised(object sender, EventArgs eventArgs)
        {
            var command = Command;
            if (command == null)
                return;
            var parameter = CommandParameter;
            if (parameter == null && !string.IsNullOrEmpty(EventArgsParameterPath))
            {
                object value = eventArgs;
                foreach (var propertyName in EventArgsParameterPath.Split('.'))
                    value = value?.GetType().GetRuntimeProperty(propertyName).GetValue(value);
                parameter = value;
            }
            // Prism hands the event args on only through EventArgsConverter and otherwise leaves
            // the parameter null, while this stub passes the raw args themselves.
            if (parameter == null && eventArgs != null && eventArgs != EventArgs.Empty)
                parameter = eventArgs;
            if (command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
