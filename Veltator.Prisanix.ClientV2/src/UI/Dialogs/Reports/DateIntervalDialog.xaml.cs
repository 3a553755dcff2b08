using System;
using System.Globalization;
using Veltator.Prisanix.ClientV2.Common;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Reports
{
	public partial class DateIntervalDialog : AbsoluteLayout
	{
		public DateIntervalDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// On UWP the dates are typed where other platforms pick them: a valid new date is the
		/// period's date at once and clears the preset selection; other text waits for Accept.
		/// </summary>
		private void date_TextChanged(object sender, TextChangedEventArgs e)
		{
			var viewModel = BindingContext as DateIntervalDialogViewModel;
			if (viewModel?.Parameter == null || viewModel.IsBusy
				|| !DateTime.TryParseExact(e.NewTextValue, MagicStrings.AllowedDateFormats, CultureInfo.CurrentCulture, DateTimeStyles.None, out var date))
				return;
			if ((sender == startDate ? viewModel.Parameter.StartDate : viewModel.Parameter.EndDate) == date)
				return;
			if (sender == startDate)
				viewModel.Parameter.StartDate = date;
			else
				viewModel.Parameter.EndDate = date;
			viewModel.DateChangedCommand.Execute();
		}
	}
}
