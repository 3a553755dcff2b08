using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public partial class PrintSettingsDialog : AbsoluteLayout
    {
        /// <summary>
        /// Children show in the order added, so this sequence is the on-screen order. Every path
        /// resolves against the dialog's BindingContext at runtime.
        /// </summary>
        private void AddPrinterCodeSettings(Layout<View> container)
        {
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.BoldOff"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.DoubleHeightOn"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.DoubleHeightOff"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.DoubleWidthOn"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.DoubleWidthOff"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.PartialCut"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.Drawer"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.LogoPrint"));

            var codePagePicker = new Picker();
            codePagePicker.SetBinding(Picker.ItemsSourceProperty, new Binding("PrinterCodePages", BindingMode.OneWay));
            // The item list only flows in from the view model, but the selection is two-way so the
            // chosen code page is written back.
            codePagePicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedPrinterCodePage", BindingMode.TwoWay));
            container.Children.Add(codePagePicker);

            container.Children.Add(CreateCommandButton("TestPrintCommand"));
            container.Children.Add(CreateCommandButton("SetDefaultsCommand"));
            container.Children.Add(CreateCommandButton("SaveAndCloseCommand"));
            container.Children.Add(CreateCommandButton("CloseDialogCommand"));
        }

        private static Entry CreateCodeEntry(string path)
        {
            var entry = new Entry();
            // The path is checked only at runtime. A misspelled path leaves the entry blank and
            // drops edits without throwing.
            entry.SetBinding(Entry.TextProperty, new Binding(path, BindingMode.TwoWay));
            return entry;
        }

        private static Button CreateCommandButton(string commandPath)
        {
            var button = new Button();
            // The button only reads the command, so one-way is enough.
            button.SetBinding(Button.CommandProperty, new Binding(commandPath, BindingMode.OneWay));
            return button;
        }
    }
}
