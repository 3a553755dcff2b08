// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.Input.NumericInput parts
// (NumericInputButton, NumericInputEntry): the buttons and the entry that a RadNumericInput's
// control template is built from.
namespace Telerik.XamarinForms.Input.NumericInput
{
    public class NumericInputButton : RadButton
    {
    }

    public class NumericInputEntry : RadEntry
    {
    }
}
