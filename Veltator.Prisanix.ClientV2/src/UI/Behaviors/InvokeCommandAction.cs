/*
 * Holds a bindable command and its parameter; Execute chooses the parameter, asks the command
 * whether it can run, and only then runs it.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Behaviors
{
    /// <summary>
    /// An action of EventHandlerBehavior: runs Command with CommandParameter (the event's
    /// arguments when no parameter is set), if the command can run.
    /// </summary>
    public class InvokeCommandAction : BindableObject
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction), null);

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

        public void Execute(object eventArgs)
        {
            // A CommandParameter that is set always wins; eventArgs is used only while the
            // parameter is null, including a binding that yields null.
            var parameter = CommandParameter ?? eventArgs;
            // When Command is unset or CanExecute returns false, the call does nothing and reports
            // nothing.
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
