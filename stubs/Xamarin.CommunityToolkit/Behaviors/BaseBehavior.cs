// Stand-in for Xamarin.CommunityToolkit's BaseBehavior: a behavior that shares the binding
// context of the view it is attached to, so its bindings reach the view model, and runs its
// Command with CommandParameter or else a value of the behavior's choosing.
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public abstract class BaseBehavior<TView> : Behavior<TView> where TView : VisualElement
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(BaseBehavior<TView>), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(BaseBehavior<TView>), null);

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

        protected TView View { get; private set; }

        protected override void OnAttachedTo(TView bindable)
        {
            base.OnAttachedTo(bindable);
            View = bindable;
            SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: bindable));
        }

        protected void ExecuteCommand(object defaultParameter)
        {
            var parameter = CommandParameter ?? defaultParameter;
            if (Command?.CanExecute(parameter) == true)
                Command.Execute(parameter);
        }
    }
}
