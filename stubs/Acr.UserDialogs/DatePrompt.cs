// Stand-in for Acr.UserDialogs' DatePromptConfig and DatePromptResult.
using System;

namespace Acr.UserDialogs
{
    public class DatePromptConfig
    {
        public string Title { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
        /// <summary>
        /// Defaults to false in this stub, unlike Acr.UserDialogs, where a date prompt can be
        /// cancelled unless this is set.
        /// </summary>
        public bool IsCancellable { get; set; }
        public DateTime? SelectedDate { get; set; }
        public DateTime? MinimumDate { get; set; }
    }

    public class DatePromptResult
    {
        public DatePromptResult(bool ok, DateTime selectedDate)
        {
            Ok = ok;
            SelectedDate = selectedDate;
        }

        public bool Ok { get; }
        public DateTime SelectedDate { get; }
    }
}
