/*
 * Builds the printer settings form in code and places it on top of the XAML content of this
 * layout. Each control holds no state of its own: it is bound by path to the inherited binding
 * context, with two-way bindings for the values the user edits. Small factory helpers wire
 * pickers, numeric entries, red error labels and event-to-command behaviors the same way. The
 * single IsPrintFormatPos flag decides whether the margins or the POS and bold sections show, and
 * picker changes raise commands that clear validation errors or react to the chosen printer or QR
 * method.
 */
using Veltator.Prisanix.ClientV2.Common;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PrintSettingsDialog : AbsoluteLayout
	{
		/// <summary>
		/// These keys serve both as the indexer in the error-label binding paths and as the command
		/// parameter, so a label and its clearing command point at the same entry.
		/// </summary>
		private const string PrinterNameErrorKey = "Parameter_PrinterSetting_PrinterName";
		private const string LineWidthErrorKey = "Parameter_PrinterSetting_LineWidth";

		public PrintSettingsDialog()
		{
			InitializeComponent();
			// This runs after InitializeComponent, so the generated view is added after the XAML
			// children of the AbsoluteLayout and draws over them. The top margin of 60 set at the
			// end of the builder keeps it below the header.
			Children.Add(CreatePrintSettingsLayout());
		}

		private View CreatePrintSettingsLayout()
		{
			var invertedBool = new InvertedBoolConverter();

			var posFormat = new RadioButton { GroupName = "PrintFormat" };
			posFormat.SetBinding(RadioButton.ContentProperty, "PrintFormats[0]");
			// Only this button binds IsChecked. Both buttons share the group "PrintFormat", so
			// checking the page button unchecks this one, which writes false back to
			// IsPrintFormatPos.
			posFormat.SetBinding(RadioButton.IsCheckedProperty, "IsPrintFormatPos", BindingMode.TwoWay);

			var pageFormat = new RadioButton { GroupName = "PrintFormat" };
			pageFormat.SetBinding(RadioButton.ContentProperty, "PrintFormats[1]");

			var printerPicker = new Picker { StyleId = "printer", Title = "Printer" };
			// On each selection change this runs ClearValidationErrorsCommand with the
			// printer-name key as its parameter.
			printerPicker.Behaviors.Add(CreateCommandBehavior("SelectedIndexChanged", "ClearValidationErrorsCommand", PrinterNameErrorKey));
			printerPicker.SetBinding(Picker.ItemsSourceProperty, "AvailablePrinters");
			printerPicker.SetBinding(Picker.SelectedItemProperty, "SelectedPrinter", BindingMode.TwoWay);
			// The QR print method picker adds this same command, so a change to either picker runs
			// one shared handler.
			printerPicker.Behaviors.Add(CreateCommandBehavior("SelectedIndexChanged", "SelectedPrinterOrQrCodePrintMethodChangedCommand"));

			var refreshButton = new Button { Text = "Osvježi" };
			refreshButton.SetBinding(Button.CommandProperty, "RefreshPrintersCommand");

			var bluetoothButton = new Button { Text = "Bluetooth" };
			bluetoothButton.SetBinding(Button.CommandProperty, "BluetoothSettingsCommand");

			var printerNameError = CreateErrorLabel($"ValidationErrors[{PrinterNameErrorKey}]");

			var printPreview = new CheckBox { StyleId = "printPreview" };
			printPreview.SetBinding(CheckBox.IsCheckedProperty, "Parameter.PrinterSetting.PrintPreview", BindingMode.TwoWay);
			var printPreviewTap = new TapGestureRecognizer();
			// The recognizer sits on the whole row, so a tap on the caption label also runs the
			// toggle command.
			printPreviewTap.SetBinding(TapGestureRecognizer.CommandProperty, "TogglePrintPreviewCommand");
			var printPreviewLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { printPreview, new Label { Text = "Pregled prije ispisa" } } };
			printPreviewLayout.GestureRecognizers.Add(printPreviewTap);

			var marginsLayout = new StackLayout
			{
				Children =
				{
					CreateNumberEntry("Parameter.PrinterSetting.LeftMargin"),
					CreateNumberEntry("Parameter.PrinterSetting.TopMargin"),
					CreateNumberEntry("Parameter.PrinterSetting.RightMargin"),
					CreateNumberEntry("Parameter.PrinterSetting.BottomMargin"),
					CreateErrorLabel("ValidationErrorsMargins")
				}
			};
			// The converter inverts the flag, so margins show only for the page format. The POS
			// and bold sections bind the flag directly, so the two groups are shown in turn.
			marginsLayout.SetBinding(IsVisibleProperty, "IsPrintFormatPos", converter: invertedBool);

			var qrCodePrintMethodPicker = CreatePicker("QrCodePrintMethods", "SelectedQrCodePrintMethod");
			qrCodePrintMethodPicker.Behaviors.Add(CreateCommandBehavior("SelectedIndexChanged", "SelectedPrinterOrQrCodePrintMethodChangedCommand"));

			var posLayout = new StackLayout
			{
				Children =
				{
					CreatePicker("PosInvoiceTypes", "SelectedPosInvoiceType"),
					CreateNumberEntry("Parameter.PrinterSetting.LineWidth"),
					CreateErrorLabel($"ValidationErrors[{LineWidthErrorKey}]"),
					CreatePicker("QrCodeSizes", "SelectedQrCodeSize"),
					qrCodePrintMethodPicker
				}
			};
			posLayout.SetBinding(IsVisibleProperty, "IsPrintFormatPos");

			var boldOn = new Entry { StyleId = "BoldOn", Placeholder = Captions["BoldOn"] };
			boldOn.SetBinding(Entry.TextProperty, "Parameter.PrinterSetting.BoldOn", BindingMode.TwoWay);

			var boldOff = new Entry { StyleId = "BoldOff", Placeholder = Captions["BoldOff"] };
			boldOff.SetBinding(Entry.TextProperty, "Parameter.PrinterSetting.BoldOff", BindingMode.TwoWay);

			var boldLayout = new StackLayout { Children = { boldOn, boldOff } };
			boldLayout.SetBinding(IsVisibleProperty, "IsPrintFormatPos");

			var layout = new StackLayout
			{
				Children =
				{
					posFormat,
					pageFormat,
					new StackLayout { Orientation = StackOrientation.Horizontal, Children = { printerPicker, refreshButton, bluetoothButton } },
					printerNameError,
					printPreviewLayout,
					marginsLayout,
					posLayout,
					boldLayout
				}
			};
			// The other escape codes, the code page and the buttons follow (PrinterCodes); the header
			// of the XAML stays above the list.
			AddPrinterCodeSettings(layout);
			return new ScrollView { Margin = new Thickness(0, 60, 0, 0), Content = layout };
		}

		private static Picker CreatePicker(string itemsPath, string selectedPath)
		{
			// The selected-item path doubles as the StyleId and the caption key.
			var picker = new Picker { StyleId = selectedPath, Title = Captions[selectedPath] };
			picker.SetBinding(Picker.ItemsSourceProperty, itemsPath);
			picker.SetBinding(Picker.SelectedItemProperty, selectedPath, BindingMode.TwoWay);
			return picker;
		}

		private static Entry CreateNumberEntry(string path)
		{
			// StyleId is the last segment of the path. For "Parameter.PrinterSetting.LeftMargin",
			// the last '.' is at index 24, so Substring(25) gives "LeftMargin". That value is then
			// also used as the caption key.
			var entry = new Entry { Keyboard = Keyboard.Numeric, StyleId = path.Substring(path.LastIndexOf('.') + 1) };
			entry.Placeholder = Captions[entry.StyleId];
			entry.SetBinding(Entry.TextProperty, path, BindingMode.TwoWay);
			return entry;
		}

		private static Label CreateErrorLabel(string path)
		{
			var label = new Label { TextColor = Color.Red };
			// The binding uses the default mode. A path such as ValidationErrors[key] reads one
			// indexed entry from the context.
			label.SetBinding(Label.TextProperty, path);
			return label;
		}

		private static EventToCommandBehavior CreateCommandBehavior(string eventName, string commandPath, object parameter = null)
		{
			// The parameter defaults to null, so a behavior made without one passes null to its
			// command.
			var behavior = new EventToCommandBehavior { EventName = eventName, CommandParameter = parameter };
			behavior.SetBinding(EventToCommandBehavior.CommandProperty, commandPath);
			return behavior;
		}
	}
}
