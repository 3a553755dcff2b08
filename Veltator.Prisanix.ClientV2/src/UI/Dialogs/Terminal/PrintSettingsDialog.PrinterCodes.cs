/*
 * Builds, in code, the printer-code part of the print settings dialog: seven text entries for
 * control codes, a code page picker and four command buttons, each bound by path to the dialog's
 * binding context. Each control's caption is looked up in Captions by a key that is also set as
 * its StyleId, so a missing key makes the dictionary indexer throw KeyNotFoundException.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    public partial class PrintSettingsDialog : AbsoluteLayout
    {
        /// <summary>
        /// What the entries, pickers and buttons built here show (placeholder, title or text), by
        /// the last part of their binding path; the name is their x:Name as well.
        /// </summary>
        private static readonly Dictionary<string, string> Captions = new Dictionary<string, string>
        {
            ["LeftMargin"] = "Lijeva margina",
            ["TopMargin"] = "Gornja margina",
            ["RightMargin"] = "Desna margina",
            ["BottomMargin"] = "Donja margina",
            ["LineWidth"] = "Broj znakova u retku",
            ["SelectedPosInvoiceType"] = "Izgled računa",
            ["SelectedQrCodeSize"] = "Veličina QR koda",
            ["SelectedQrCodePrintMethod"] = "Način ispisa QR koda",
            ["SelectedPrinterCodePage"] = "Kodna stranica",
            ["BoldOn"] = "Podebljano uključi",
            ["BoldOff"] = "Podebljano isključi",
            ["DoubleHeightOn"] = "Dvostruka visina uključi",
            ["DoubleHeightOff"] = "Dvostruka visina isključi",
            ["DoubleWidthOn"] = "Dvostruka širina uključi",
            ["DoubleWidthOff"] = "Dvostruka širina isključi",
            ["PartialCut"] = "Rezanje papira",
            ["Drawer"] = "Otvaranje ladice",
            ["LogoPrint"] = "Ispis loga",
            ["TestPrintCommand"] = "Probni ispis",
            ["SetDefaultsCommand"] = "Zadane postavke",
            ["SaveAndCloseCommand"] = "Spremi",
            ["CloseDialogCommand"] = "Odustani"
        };

        /// <summary>
        /// Adds the controls to container in the order of the calls, so that order is the order of
        /// its children; the bindings name no source and resolve against the BindingContext the
        /// controls inherit.
        /// </summary>
        private void AddPrinterCodeSettings(Layout<View> container)
        {
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.DoubleHeightOn"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.DoubleHeightOff"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.DoubleWidthOn"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.DoubleWidthOff"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.PartialCut"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.Drawer"));
            container.Children.Add(CreateCodeEntry("Parameter.PrinterSetting.LogoPrint"));

            // The list of code pages is only read from PrinterCodePages, while the chosen item is
            // written back to SelectedPrinterCodePage.
            var codePagePicker = new Picker { StyleId = "SelectedPrinterCodePage", Title = Captions["SelectedPrinterCodePage"] };
            codePagePicker.SetBinding(Picker.ItemsSourceProperty, new Binding("PrinterCodePages", BindingMode.OneWay));
            codePagePicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedPrinterCodePage", BindingMode.TwoWay));
            container.Children.Add(codePagePicker);

            container.Children.Add(CreateCommandButton("TestPrintCommand"));
            container.Children.Add(CreateCommandButton("SetDefaultsCommand"));
            container.Children.Add(CreateCommandButton("SaveAndCloseCommand"));
            container.Children.Add(CreateCommandButton("CloseDialogCommand"));
        }

        private static Entry CreateCodeEntry(string path)
        {
            // The key is the part of the path after its last dot:
            // "Parameter.PrinterSetting.PartialCut" gives "PartialCut" and the placeholder
            // "Rezanje papira"; a path without a dot gives LastIndexOf -1, so the whole path is
            // kept.
            var entry = new Entry { StyleId = path.Substring(path.LastIndexOf('.') + 1) };
            entry.Placeholder = Captions[entry.StyleId];
            // Two-way, so text typed into the entry is written back to the bound printer setting.
            entry.SetBinding(Entry.TextProperty, new Binding(path, BindingMode.TwoWay));
            return entry;
        }

        private static Button CreateCommandButton(string commandPath)
        {
            // The command path is used unchanged as both StyleId and caption key.
            var button = new Button { StyleId = commandPath, Text = Captions[commandPath] };
            // One-way: the button only reads its command from the binding context.
            button.SetBinding(Button.CommandProperty, new Binding(commandPath, BindingMode.OneWay));
            return button;
        }
    }
}
