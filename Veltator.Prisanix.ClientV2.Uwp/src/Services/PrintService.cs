/*
 * Sends printable documents to printers on Windows through three paths chosen by the printer's
 * device type: a Bluetooth serial (RFCOMM) socket, a full-trust helper process for printers found
 * by device enumeration, and an integrated path that only accepts the "dummy" entry and shows a
 * toast. GetPrinters builds the list from those three sources, and Print sends the job down the
 * matching path and publishes the outcome on PrinterStatusAvailableChanged. The managed path talks
 * to the helper through files in the local cache folder. It writes the document and a serialized
 * job file, launches the helper, then polls for a result file whose first line is "0" on success
 * or otherwise carries an error message on its second line. A static semaphore lets only one
 * Bluetooth print run at a time, and holds it until a delayed cleanup has closed the socket. PDF
 * output can also be shared or saved through a file picker.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Windows.ApplicationModel;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Rfcomm;
using Windows.Devices.Enumeration;
using Windows.Foundation.Metadata;
using Windows.Graphics.Display;
using Windows.Networking.Sockets;
using Windows.Storage;
using Windows.Storage.Provider;
using Windows.Storage.Streams;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Printing.Printables;
using Veltator.Prisanix.ClientV2.Printing;
using System.Runtime.Serialization;
using System.Threading;
using Windows.UI.Xaml;
using Windows.Graphics.Printing;
using Prism.Events;
using Veltator.Prisanix.ClientV2.Events;
using FiskalnaPrintHelper;
using Windows.System.RemoteSystems;
using Windows.System;
using System.Net.NetworkInformation;
using Xamarin.Essentials;
using Windows.Graphics.Printing.Workflow;
using DryIoc;

namespace Veltator.Prisanix.ClientV2.Uwp.Services
{
    public class PrintService :
        IPrintService
    {
        /// <summary>
        /// Static and shared by all instances but assigned in the constructor, so the static
        /// helpers WaitForTaskResult and CleanPrintTaskResult need at least one PrintService to
        /// have been constructed first.
        /// </summary>
        protected static StorageFolder _storageFolder;
        protected readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// File names and parameter group agreed with the full-trust helper; HelperParameterGroup
        /// is passed to LaunchFullTrustProcessForCurrentAppAsync.
        /// </summary>
        public static readonly string ResultFile = "print-task.result";
        public static readonly string JobFile = "print-task.job";
        public static readonly string HelperParameterGroup = "PrintGroup";

        /// <summary>
        /// One permit, so Bluetooth prints from all instances run one at a time; the permit is
        /// returned either by the delayed cleanup task or by the catch block in PrintBluetooth.
        /// </summary>
        static SemaphoreSlim _bluetoothPrintSemaphore = new SemaphoreSlim(1, 1);

        static readonly TimeSpan _messageDelay = new TimeSpan(0, 0, 3);

        /// <summary>
        /// Stays false until the background adapter check in the constructor finishes, so a
        /// GetPrinters call made before then lists no Bluetooth printers.
        /// </summary>
        private bool _hasBluetooth;
        public bool HasBluetooth => _hasBluetooth;

        public string NoPrintersReason => throw new NotSupportedException();

        public PrintService()
        {
            _storageFolder = ApplicationData.Current.LocalCacheFolder;
            _eventAggregator = App.AppContainer.Resolve<IEventAggregator>();
            
            // Started without awaiting; the constructor returns before the adapter lookup
            // completes.
            Task.Run(async () =>
            {
                var bluetoothAdapter = await Windows.Devices.Bluetooth.BluetoothAdapter.GetDefaultAsync();
                _hasBluetooth = bluetoothAdapter != null;
            });
        }

        #region helpers

        /// <summary>
        /// Always reports that there is no default printer and leaves both outputs null.
        /// </summary>
        public bool GetDefaultPrinterAndSettings(out Printer printer, out PrinterSetting printerSetting)
        {
            printer = null;
            printerSetting = null;
            return false;
        }

        /// <summary>
        /// Result order is managed printers, then Bluetooth, then the integrated entry; each group
        /// is sorted by name only within itself.
        /// </summary>
        public async Task<List<Printer>> GetPrinters(PrintFormat printFormat)
        {
            var result = new List<Printer>();            
            var managedPrinters = await getManagedPrinters();
            result.AddRange(managedPrinters);
            var bluetoothPrinters = await getBluetoothPrinters(printFormat);
            result.AddRange(bluetoothPrinters);
            var integratedPrinters = await getInternalPrinters(printFormat);
            result.AddRange(integratedPrinters);
            return result;
        }

        /// <summary>
        /// Always returns exactly one entry, and its DeviceID "dummy" is the only ID
        /// PrintIntegrated accepts.
        /// </summary>
        async Task<IEnumerable<Printer>> getInternalPrinters(PrintFormat printFormat)
        {
            var printers = new List<Printer>();
            printers.Add(new Printer
            {
                DeviceID = "dummy",
                DeviceName = "Debug void printer " + printFormat.ToString(),
                DeviceType = PrinterDeviceType.integrated
            });

            return printers;
        }

        async Task<List<Printer>> getBluetoothPrinters(PrintFormat printFormat)
        {
            var printers = new List<Printer>();          

            if (!HasBluetooth)
                return printers;

            // Bluetooth printers are offered only for non-PDF formats.
            if (printFormat == PrintFormat.pdf)
                return printers;

            // Only devices already paired are enumerated; unpaired devices go through
            // OpenBluetoothSettings.
            string deviceSelector = Windows.Devices.Bluetooth.BluetoothDevice.GetDeviceSelectorFromPairingState(true);

            var foundDevices = await DeviceInformation.FindAllAsync(deviceSelector);
            BluetoothDevice bluetoothDevice = null;
            foreach (var d in foundDevices)
            {
                // A device that fails to open is skipped, so one bad pairing does not abort the
                // whole scan.
                try
                {
                    bluetoothDevice = await BluetoothDevice.FromIdAsync(d.Id);
                }
                catch 
                {
                    continue;
                }

                var rfcommServicesRequest = await bluetoothDevice.GetRfcommServicesForIdAsync(
                    RfcommServiceId.SerialPort);

                // Only devices exposing the Serial Port service are listed, the same service
                // PrintBluetooth connects to.
                if (rfcommServicesRequest.Services.Count > 0)
                {
                    printers.Add(new Printer
                    {
                        DeviceID = d.Id,
                        DeviceName = bluetoothDevice.Name,
                        DeviceType = PrinterDeviceType.bluetooth
                    });
                }
            }

            return printers.OrderBy(x => x.DeviceName).ToList();
        }

        async Task<List<Printer>> getManagedPrinters()
        {
            // Advanced Query Syntax filter matching device interfaces by interface class GUID.
            var deviceFilter = "System.Devices.InterfaceClassGuid:=\"{0ecef634-6ef0-472a-8085-5ad023ecbccd}\"";
            var foundDevices = await DeviceInformation.FindAllAsync(deviceFilter);
            return foundDevices.Select(d => new Printer
            {
                DeviceID = d.Id,
                DeviceName = d.Name,
                DeviceType = PrinterDeviceType.managed
            })
              .OrderBy(x => x.DeviceName)
              .ToList();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Throws from any path are rethrown after publishing false, while a normal return
        /// publishes the path's own result. The Bluetooth path reports failure by returning false
        /// rather than throwing, and an unknown device type throws and so also publishes false.
        /// </summary>
        public async Task<bool> Print(IPrintable printable, Printer printer, PrinterSetting printerSettings)
        {
            bool result;
            try
            {
                switch (printer.DeviceType)
                {
                    case PrinterDeviceType.bluetooth:
                        result = await PrintBluetooth(printable, printer, printerSettings);
                        break;
                    case PrinterDeviceType.managed:
                        result = await PrintManaged(printable, printer, printerSettings);
                        break;
                    case PrinterDeviceType.integrated:
                        result = await PrintIntegrated(printable, printer, printerSettings);
                        break;
                    default:
                        throw new ApplicationException("Unsupported print device");
                }
            }
            catch
            {
                _eventAggregator.GetEvent<PrinterStatusAvailableChanged>().Publish(false);
                throw;
            }

            _eventAggregator.GetEvent<PrinterStatusAvailableChanged>().Publish(result);
            return result;
        }

        private async Task<bool> PrintBluetooth(IPrintable printable, Printer printer, PrinterSetting printerSettings)
        {
            try
            {
                await _bluetoothPrintSemaphore.WaitAsync();

                var bluetoothDevice = await BluetoothDevice.FromIdAsync(printer.DeviceID);
                
                var result = await bluetoothDevice.GetRfcommServicesForIdAsync(RfcommServiceId.SerialPort);

                var socket = new StreamSocket();

                // Connects to the first serial-port service; if the device has none, First throws
                // and the catch below turns it into a toast and a false result.
                await socket.ConnectAsync(result.Services.First().ConnectionHostName,
                    result.Services.First().ConnectionServiceName, SocketProtectionLevel.BluetoothEncryptionAllowNullAuthentication);

                var dataWriter = new DataWriter(socket.OutputStream);

                var data = printable.GetPrintData(printerSettings);

                dataWriter.WriteBytes(data);
                
                // StoreAsync commits the buffered bytes to the socket stream, and FlushAsync then
                // flushes that stream.
                await dataWriter.StoreAsync();
                await dataWriter.FlushAsync();

                //delay because bluetooth printer queues data and socket (connection) gets disconnected too quickly
                _ = Task.Run(async () =>
                  {
                      // The method has already returned true by the time this runs, so success
                      // means the bytes were sent, not that the printer finished. The next
                      // Bluetooth print waits on the semaphore until these 7000 ms pass and the
                      // release below runs.
                      await Task.Delay(7000);
                      try
                      {
                          dataWriter.Dispose();
                      }
                      catch
                      { }
                      try
                      {
                          socket.Dispose();
                      }
                      catch
                      { }
                      finally
                      {
                          // The release is guarded by the count so the one-permit semaphore is not
                          // released past its maximum, which would throw SemaphoreFullException.
                          if (_bluetoothPrintSemaphore.CurrentCount == 0)
                            _bluetoothPrintSemaphore.Release();
                      }
                  });
            }
            catch (Exception ex)
            {
                var bluetoothExceptionMessage = ex.Message;

                // The toast stays up for _messageDelay (3 s) and includes the exception text;
                // returning false instead of throwing lets Print publish an unavailable status
                // without an exception.
                UserDialogs.Instance.FiskalnaToast($"Greška prilikom ispisa na bluetooth pisač '{printer.DeviceName}'. {bluetoothExceptionMessage}", _messageDelay, false);
                _bluetoothPrintSemaphore.Release();
                return false;
            }

            return true;
        }

        public async Task<bool> PrintManaged(IPrintable printable, Printer printer, PrinterSetting printerSetting)
        {
            // Launching the helper needs the full-trust contract, so without it the method throws
            // before writing any files.
            if (!ApiInformation.IsApiContractPresent("Windows.ApplicationModel.FullTrustAppContract", 1, 0))
                throw new ApplicationException("FullTrust is not present. Application can't print.");

            //Print on desktop
            var printOptions = new FiskalnaPrintHelper.PrintOptions
            {
                DeleteFile = true,
                DocumentName = printable.DocumentTitle,
                Filename = SanitizedFileName.Sanitize(printable.DocumentTitle) + (printable.PrintFormat == PrintFormat.pdf ? ".pdf" : ".pos"),
                PrinterName = printer.DeviceName
            };

            // A result file left from an earlier job is removed first, otherwise WaitForTaskResult
            // would return at once and report that older outcome.
            CleanPrintTaskResult();

            var data = printable.GetPrintData(printerSetting);

            
            // Both files must exist before the helper is launched: the document under
            // printOptions.Filename, then the job file naming it.
            await WriteInvoiceFile(data, printOptions);
            await WritePrintTaskFile(printOptions);

            await FullTrustProcessLauncher.LaunchFullTrustProcessForCurrentAppAsync(HelperParameterGroup);

            // WaitForTaskResult returns quietly on timeout; CheckPrintTaskResult then turns the
            // missing file into a TimeoutException.
            await WaitForTaskResult();
            await CheckPrintTaskResult();

            // Reached only when the result check did not throw.
            return true;
        }

        private Task<bool> PrintIntegrated(IPrintable printable, Printer printer, PrinterSetting printerSettings)
        {
            if(printer.DeviceID == "dummy")
            {
                 UserDialogs.Instance.FiskalnaToast($"Ispis - {printer.DeviceName}...", _messageDelay, false);
            }
            else
            {
                // Any integrated printer other than the dummy entry is rejected.
                throw new ApplicationException("Unsupported integrated printer " + printer);
            }
            return System.Threading.Tasks.Task.FromResult(true);
        }

        /// <summary>
        /// Checks every 200 ms for up to 50 rounds, so it waits at most about 10 s, and stops at
        /// the first check that finds the result file.
        /// </summary>
        static async Task WaitForTaskResult()
        {
            //wait up to 10s for print task to write result file
            for (int i = 0; i < 50; i++)
            {
                await Task.Delay(200);
                if (await FileExistsAsync(_storageFolder, ResultFile))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// TryGetItemAsync gives null for a missing item, and IsOfType rules out a folder with the
        /// same name.
        /// </summary>
        internal static async Task<bool> FileExistsAsync(StorageFolder folder, string fileName)
        {
            var item = await folder.TryGetItemAsync(fileName).AsTask().ConfigureAwait(false);
            return (item != null) && item.IsOfType(StorageItemTypes.File);
        }

        async Task CheckPrintTaskResult()
        {
            try
            {
                // GetFileAsync throws FileNotFoundException when the helper wrote nothing, which
                // the catch below maps to a timeout.
                var resultFile = await _storageFolder.GetFileAsync(ResultFile);
                var result = await FileIO.ReadLinesAsync(resultFile);
                // Deleted after reading so the next job starts without a stale result.
                File.Delete(resultFile.Path);

                // Line one "0" means success; any other value throws with line two as the message.
                if (result[0] != "0")
                    throw new ApplicationException(result[1]);
            }
            catch (FileNotFoundException) //don't catch (UnauthorizedAccessException)
            {
                throw new TimeoutException("Printer didn't respond in time.");
            }
        }

        static void CleanPrintTaskResult()
        {
            try
            {
                // Failures, such as the file being absent, are ignored because only a leftover
                // result matters.
                File.Delete(Path.Combine(_storageFolder.Path, ResultFile));
            }
            catch
            {
                //ignore
            }
        }
        async Task WriteInvoiceFile(byte[] data, FiskalnaPrintHelper.PrintOptions printOptions)
        {
            var formatFile = await _storageFolder.CreateFileAsync(printOptions.Filename, CreationCollisionOption.ReplaceExisting);
            await FileIO.WriteBytesAsync(formatFile, data);
        }

        async Task WritePrintTaskFile(FiskalnaPrintHelper.PrintOptions printOptions)
        {
            //write session file
            var storageFile = await _storageFolder.CreateFileAsync(JobFile, CreationCollisionOption.ReplaceExisting);
            
            using (var stream = new MemoryStream())
            {
                // The helper must read the job file with the same PrintOptions data contract.
                var dataContractSerializer = new DataContractSerializer(typeof(FiskalnaPrintHelper.PrintOptions));

                dataContractSerializer.WriteObject(stream, printOptions);

                await FileIO.WriteBytesAsync(storageFile, stream.ToArray());
            }
        }

        public async Task<string> OpenBluetoothSettings()
        {
            // The picker is anchored at the pointer through a zero-size rectangle at its position.
            var point = Window.Current.CoreWindow.PointerPosition;

            var pickerRect = new Windows.Foundation.Rect(point, point);

            var picker = new Windows.Devices.Enumeration.DevicePicker();

            // Lists unpaired Bluetooth devices, the complement of what getBluetoothPrinters scans.
            picker.Filter.SupportedDeviceSelectors.Add(Windows.Devices.Bluetooth.BluetoothDevice.GetDeviceSelectorFromPairingState(false));

            var device = await picker.PickSingleDeviceAsync(pickerRect);

            if (device != null)
            {
                var result = await device.Pairing.PairAsync();

                // Returns the device ID on a new or existing pairing, and null when the picker is
                // cancelled or pairing fails.
                if (result.Status == DevicePairingResultStatus.Paired || result.Status == DevicePairingResultStatus.AlreadyPaired)
                {
                    return device.Id;
                }
            }

            return null;
        }

        /// <summary>
        /// The bytes are written to the cache folder as a ".pdf" file and handed to the share
        /// dialog; true is returned once the share request completes.
        /// </summary>
        public async Task<bool> SharePdfPrintable(IPrintable printable, PrinterSetting printerSettings)
        {
            var data = printable.GetPrintData(printerSettings);
            
            var fileName = SanitizedFileName.Sanitize(printable.DocumentTitle) + ".pdf";
            var formatFile = await _storageFolder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
            await FileIO.WriteBytesAsync(formatFile, data);

            await Share.RequestAsync(new ShareFileRequest(printable.DocumentTitle, new ShareFile(formatFile.Path, "application/pdf")));

            return true;
        }

        /// <summary>
        /// The user chooses the destination; the method returns false if the picker is cancelled.
        /// </summary>
        public async Task<bool> DownloadPdfPrintable(IPrintable printable, PrinterSetting printerSettings)
        {
            var data = printable.GetPrintData(printerSettings);

            var fileName = SanitizedFileName.Sanitize(printable.DocumentTitle) + ".pdf";

            var savePicker = new Windows.Storage.Pickers.FileSavePicker();
            savePicker.FileTypeChoices.Add("PDF dokument", new List<string>() { ".pdf" });
            savePicker.SuggestedFileName = fileName;

            savePicker.SuggestedStartLocation = Windows.Storage.Pickers.PickerLocationId.Downloads;

            Windows.Storage.StorageFile savedFile = await savePicker.PickSaveFileAsync();

            if (savedFile != null)
            {
                // prevent updates to the remote version of the file until
                // we finish making changes and call CompleteUpdatesAsync.
                Windows.Storage.CachedFileManager.DeferUpdates(savedFile);
                // write to file
                await Windows.Storage.FileIO.WriteBytesAsync(savedFile, data);
                // Let Windows know that we're finished changing the file so
                // the other app can update the remote version of the file.
                // Completing updates may require Windows to ask for user input.
                Windows.Storage.Provider.FileUpdateStatus status =
                        await Windows.Storage.CachedFileManager.CompleteUpdatesAsync(savedFile);

                // Complete and CompleteAndRenamed both count as saved; any other status is shown
                // to the user by name.
                bool success = status == Windows.Storage.Provider.FileUpdateStatus.Complete
                    || status == Windows.Storage.Provider.FileUpdateStatus.CompleteAndRenamed;

                var userMessage = $"Dokument '{savedFile.Path}'";
                if(success)
                    userMessage += " je snimljen.";
                else
                    userMessage += " nije snimljen. Greška: " + status.ToString();

                // The alert shows the saved path and whether saving worked, and is awaited before
                // the result is returned.
                await UserDialogs.Instance.AlertAsync(userMessage, "Cashdesk.example");
                return success;
            }

            return false;
        }

        #endregion
    }
}
