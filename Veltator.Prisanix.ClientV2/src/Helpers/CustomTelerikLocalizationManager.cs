/*
 * Replaces the header text of the day, month and year spinners in Telerik pickers with fixed
 * strings and leaves every other key to the base localization manager.
 */
using Telerik.XamarinForms.Common;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public class CustomTelerikLocalizationManager : TelerikLocalizationManager
    {
        public override string GetString(string key)
        {
            switch (key)
            {
                case "Picker_DaySpinnerHeaderLabelText":
                    return "Dan";
                case "Picker_MonthSpinnerHeaderLabelText":
                    return "Mjesec";
                case "Picker_YearSpinnerHeaderLabelText":
                    return "Godina";
                default:
                    return base.GetString(key);
            }
        }
    }
}
