using System;
using Acr.UserDialogs;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    /// <summary>
    /// The answer of UserDialogsHelper.DateTimePrompt: the chosen date, or none when the prompt
    /// was cancelled.
    /// </summary>
    public class DatePromptResultEx
    {
        public DatePromptResultEx(DatePromptResult result)
        {
            Ok = result.Ok;
            Value = result.Ok ? result.SelectedDate : (DateTime?)null;
        }

        public bool Ok { get; }

        public DateTime? Value { get; }
    }
}
