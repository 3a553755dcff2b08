/*
 * Edits a clone of the manager's LocalAppSettings. The two enum settings are picked through
 * EnumKeyValue properties, which the constructor fills and the save copies back. Saving updates
 * the database row, makes the clone the manager's settings, publishes the events for what changed,
 * closes the dialog and then posts the configuration to the server. SaveClientConfiguration is
 * static and is also called by the print settings dialog, so it takes both the terminal's and the
 * printer's settings as arguments.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CloneExtensions;
using Prism.Commands;
using Prism.Ioc;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.Common.Enums;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Log;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal
{
    /// <summary>
    /// The terminal's settings, edited on a copy of LocalAppSettings: saved to its row, announced
    /// so that the terminal follows them at once, and sent to the server as the terminal's
    /// configuration, which a new device of the terminal takes at its first sync.
    /// </summary>
    public class SettingsDialogViewModel : DialogViewModelBase<LocalAppSetting>
    {
        private DelegateCommand _saveAndCloseCommand;

        public ReadOnlyCollection<EnumKeyValue> ItemSelectionModes { get; } = EnumHelpers.GetReadOnlyCollection<ItemSelectionMode>();
        public ReadOnlyCollection<EnumKeyValue> ItemSearchTypes { get; } = EnumHelpers.GetReadOnlyCollection<ItemSearchTypes>();
        public EnumKeyValue SelectedItemSelectionMode { get; set; }
        public EnumKeyValue SelectedItemSearchType { get; set; }

        /// <summary>
        /// CanExecute reads IsActive, which ExecuteSaveAndClose sets for the length of a save.
        /// </summary>
        public DelegateCommand SaveAndCloseCommand => _saveAndCloseCommand ?? (_saveAndCloseCommand = new DelegateCommand(ExecuteSaveAndClose, () => !SaveAndCloseCommand.IsActive));

        public SettingsDialogViewModel()
        {
            CancelOnEscKey = true;
            // The End key submits through the same command as the button.
            SubmitOnEndKey = true;
            SubmitDelegateCommand = SaveAndCloseCommand;
            // Edits go to the clone, so cancelling leaves the live settings untouched.
            Parameter = _applicationManager.LocalAppSettings.GetClone();
            SelectedItemSelectionMode = Parameter.ItemSelectionMode.ToEnumKeyValue();
            SelectedItemSearchType = Parameter.ItemSearchType.ToEnumKeyValue();
        }

        /// <summary>
        /// Each event goes out only for what changed; the configuration event first, so that its
        /// listeners read the new settings before the others.
        /// </summary>
        private async void ExecuteSaveAndClose()
        {
            // While a save is running, a second call does nothing.
            if (SaveAndCloseCommand.IsActive)
                return;
            SaveAndCloseCommand.IsActive = true;
            try
            {
                // The old settings object is kept so each field can be compared after the clone
                // replaces it.
                var previous = _applicationManager.LocalAppSettings;
                // A null pick stores the enum value 0.
                Parameter.ItemSelectionMode = (ItemSelectionMode)(SelectedItemSelectionMode?.ID ?? 0);
                Parameter.ItemSearchType = (ItemSearchTypes)(SelectedItemSearchType?.ID ?? 0);
                _databaseConfig.ConnectionWithLock.Update(Parameter);
                // From here on the manager hands out this edited object itself.
                _applicationManager.LocalAppSettings = Parameter;
                var events = _eventAggregator;
                events.GetEvent<ClientConfigurationChangedEvent>().Publish();
                // Only changed values raise their events; for example, turning ShowCategories on
                // publishes CategoryVisibilityChangedEvent with true.
                if (previous.ShowCategories != Parameter.ShowCategories)
                    events.GetEvent<CategoryVisibilityChangedEvent>().Publish(Parameter.ShowCategories);
                if (previous.ShowItemImages != Parameter.ShowItemImages)
                    events.GetEvent<ItemImageVisibiltyChangedEvent>().Publish();
                // A change to either the table switch or the table count publishes the count.
                if (previous.UseTables != Parameter.UseTables || previous.NumberOfTables != Parameter.NumberOfTables)
                    events.GetEvent<TableSettingsChangedEvent>().Publish(Parameter.NumberOfTables);
                // The dialog closes before the server call, so a slow network does not hold it
                // open.
                CloseDialog();
                await SaveClientConfiguration(_posClient, Parameter, _applicationManager.PrinterSettings);
            }
            finally
            {
                SaveAndCloseCommand.IsActive = false;
            }
        }

        /// <summary>
        /// The terminal's configuration (these settings and the printer's) as the server keeps it
        /// for the terminal; offline it stays only on this device.
        /// </summary>
        public static async Task SaveClientConfiguration(IPosClient posClient, LocalAppSetting local, PrinterSetting printer)
        {
            // The server's field names differ in places: the tables are sent as UseDesks and
            // NumberOfDesks, ItemSortOrder goes as ItemSortField, and enums go as ints.
            var configuration = new ClientConfigurationEditData
            {
                ClientTypeID = (int)posClient.ClientType,
                PrintFormat = (int)printer.PrintFormat,
                PrinterName = printer.PrinterName,
                PrintPreview = printer.PrintPreview,
                MarginTop = printer.TopMargin,
                MarginLeft = printer.LeftMargin,
                MarginRight = printer.RightMargin,
                MarginBottom = printer.BottomMargin,
                PosInvoiceType = (int)printer.PosInvoiceType,
                PosLineWidth = printer.LineWidth,
                PosCodePage = (int)printer.CodePage,
                PosBoldOn = printer.BoldOn,
                PosBoldOff = printer.BoldOff,
                PosDoubleHeightOn = printer.DoubleHeightOn,
                PosDoubleHeightOff = printer.DoubleHeightOff,
                PosDoubleWidthOn = printer.DoubleWidthOn,
                PosDoubleWidthOff = printer.DoubleWidthOff,
                PosPartialCut = printer.PartialCut,
                PosDrawer = printer.Drawer,
                PosLogoPrint = printer.LogoPrint,
                PosCompactPrint = printer.CompactPrint,
                PosQrCodeSize = (int)printer.QrCodeSize,
                PosQrCodePrintMethod = (int)printer.QrCodePrintMethod,
                ShowCategories = local.ShowCategories,
                ItemSortField = local.ItemSortOrder,
                UseDesks = local.UseTables,
                NumberOfDesks = local.NumberOfTables,
                ShowItemImages = local.ShowItemImages,
                NumberOfItemColumns = local.NumberOfItemColumns,
                ShowItemCode = local.ShowItemCode,
                ItemSelectionMode = (int)local.ItemSelectionMode,
                UseBarcode = local.UseBarcode,
                SearchDelay = local.SearchDelay,
                ItemSearchType = (int)local.ItemSearchType,
                SearchRemoveDiacritics = local.SearchRemoveDiacritics,
                UseQuotations = local.UseQuotations
            };
            // A failed call is logged and swallowed, so callers, which run this after closing
            // their dialogs, never see it.
            try
            {
                await posClient.SaveClientConfigurationAsync(configuration);
            }
            catch (Exception ex)
            {
                // The method is static, so the log service comes from the container.
                ContainerLocator.Container.Resolve<ILogService>().LogException(ex);
            }
        }
    }
}
