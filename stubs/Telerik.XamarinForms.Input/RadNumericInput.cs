// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.Input.RadNumericInput: a templated
// view holding a Value kept between Minimum and Maximum, which its DecreaseCommand and
// IncreaseCommand move by Step; its ControlTemplate shows it (the buttons bind to the commands
// and to DecreaseButtonText and IncreaseButtonText, the entry to Value and IsReadOnly).
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public class RadNumericInput : TemplatedView
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double?), typeof(RadNumericInput), null, BindingMode.TwoWay,
                coerceValue: (b, v) => v == null ? null : (object)Math.Min(Math.Max((double)v, ((RadNumericInput)b).Minimum), ((RadNumericInput)b).Maximum));

        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(double), typeof(RadNumericInput), double.MinValue);

        public static readonly BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(double), typeof(RadNumericInput), double.MaxValue);

        public static readonly BindableProperty StepProperty =
            BindableProperty.Create(nameof(Step), typeof(double), typeof(RadNumericInput), 1d);

        public static readonly BindableProperty IsReadOnlyProperty =
            BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(RadNumericInput), false);

        public RadNumericInput()
        {
            DecreaseCommand = new Command(() => Value = (Value ?? 0) - Step);
            IncreaseCommand = new Command(() => Value = (Value ?? 0) + Step);
        }

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Step
        {
            get { return (double)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public ICommand DecreaseCommand { get; }

        public ICommand IncreaseCommand { get; }

        public string DecreaseButtonText { get; set; } = "-";

        public string IncreaseButtonText { get; set; } = "+";
    }
}
