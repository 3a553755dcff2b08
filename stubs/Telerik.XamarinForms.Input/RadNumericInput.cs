// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.Input.RadNumericInput: a number with
// a decrease and an increase command (one each step), shown through a control template that binds
// to Value, IsReadOnly, DecreaseCommand, IncreaseCommand, DecreaseButtonText and
// IncreaseButtonText.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadNumericInput : TemplatedView
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(RadNumericInput), 0d, BindingMode.TwoWay);

        public static readonly BindableProperty IsReadOnlyProperty =
            BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(RadNumericInput), false,
                propertyChanged: (b, o, n) => ((RadNumericInput)b).OnIsReadOnlyChanged());

        public static readonly BindableProperty DecreaseButtonTextProperty =
            BindableProperty.Create(nameof(DecreaseButtonText), typeof(string), typeof(RadNumericInput), "-");

        public static readonly BindableProperty IncreaseButtonTextProperty =
            BindableProperty.Create(nameof(IncreaseButtonText), typeof(string), typeof(RadNumericInput), "+");

        public RadNumericInput()
        {
            DecreaseCommand = new Command(() => Value -= 1, () => !IsReadOnly);
            IncreaseCommand = new Command(() => Value += 1, () => !IsReadOnly);
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public string DecreaseButtonText
        {
            get { return (string)GetValue(DecreaseButtonTextProperty); }
            set { SetValue(DecreaseButtonTextProperty, value); }
        }

        public string IncreaseButtonText
        {
            get { return (string)GetValue(IncreaseButtonTextProperty); }
            set { SetValue(IncreaseButtonTextProperty, value); }
        }

        public Command DecreaseCommand { get; }

        public Command IncreaseCommand { get; }

        private void OnIsReadOnlyChanged()
        {
            DecreaseCommand.ChangeCanExecute();
            IncreaseCommand.ChangeCanExecute();
        }
    }
}
