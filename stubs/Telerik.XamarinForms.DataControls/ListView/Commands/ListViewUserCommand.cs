// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.DataControls.ListView.Commands
// (ListViewUserCommand, CommandId): a command that RadListView runs when the event named by Id
// happens.
using System.Windows.Input;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls.ListView.Commands
{
    public enum CommandId
    {
        LoadOnDemand
    }

    public class ListViewUserCommand : BindableObject
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ListViewUserCommand));

        public CommandId Id { get; set; }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
    }
}
