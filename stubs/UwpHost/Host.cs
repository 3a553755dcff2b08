// Stand-in for 006's App.OnLaunched and MainPage, the UWP head that starts the Forms application:
// culture hr-HR and the Europe/Zagreb time zone, the headless Forms platform, the App with 006's platform initializer and the
// platform services that 006 can't build here, the 30 s sync timer, the first window size, the
// restart, the close request, suspending and resuming, and an unhandled error. The Driver it returns is the screen and the keyboard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Acr.UserDialogs;
using DryIoc;
using Plugin.FilePicker;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Veltator.Prisanix.ClientV2;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Log;
using Veltator.Prisanix.ClientV2.Printing;
using Veltator.Prisanix.ClientV2.Sync;
using Veltator.Prisanix.ClientV2.Uwp.Services;
using Veltator.Prisanix.ClientV2.UWP;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace UwpHost
{
    public static class Host
    {
        public const string DataDirVariable = "PRISANIX_DATA_DIR";

        public const string IdiomVariable = "PRISANIX_IDIOM";

        public static readonly Size WindowSize = new Size(1366, 768);

        /// <summary>
        /// Starts the app on the data folder: the one given, else PRISANIX_DATA_DIR, else a folder
        /// under the user's local application data. The app finds it in PRISANIX_DATA_DIR.
        /// </summary>
        public static Driver Start(string dataDir = null)
        {
            dataDir = dataDir ?? Environment.GetEnvironmentVariable(DataDirVariable)
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Veltator.Prisanix.ClientV2");
            Directory.CreateDirectory(dataDir);
            Environment.SetEnvironmentVariable(DataDirVariable, dataDir);
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("hr-HR");
            // A Croatian device's clock: DateTime.Now and Today are Croatian time, as on the till.
            Environment.SetEnvironmentVariable("TZ", "Europe/Zagreb");
            TimeZoneInfo.ClearCachedData();
            return new Driver(dataDir);
        }
    }

    public sealed partial class Driver : IDisposable
    {
        private readonly UiThread _ui = new UiThread();
        private readonly FormsPlatform _platform;
        private readonly List<object> _requests = new List<object>();
        private readonly Timer _syncTimer;
        private List<Page> _shown = new List<Page>();

        internal Driver(string dataDir)
        {
            DataDir = dataDir;
            _platform = new FormsPlatform(_ui, Host.WindowSize, () => _ui.Post(_ => Exit(), null));
            _ui.Unhandled += Crash;
            _ui.Emptied += ShowPages;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, request) => AddRequest(request));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, request) => AddRequest(request));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, request) => AddRequest(request));
            CrossFilePicker.PickPath = types => AddRequest(new FileRequest { Types = types }).Result.Task;
            _ui.Invoke(Launch);
            _syncTimer = new Timer(_ => _ui.Post(__ => Sync(), null), null, 30000, 30000);
        }

        public string DataDir { get; }

        public bool Exited { get; private set; }

        /// <summary>
        /// The exceptions that escaped to the UI thread (UWP's UnhandledException).
        /// </summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        public T Resolve<T>()
        {
            return App.AppContainer.Resolve<T>();
        }

        /// <summary>
        /// Runs the function on the UI thread, for a test that reads or changes the app directly.
        /// </summary>
        public T OnUi<T>(Func<T> function)
        {
            return _ui.Invoke(function);
        }

        /// <summary>
        /// Asks the app to close as the window's close button does (006's App_CloseRequested):
        /// the app may keep running (HandleApplicationExitAsync answers true) or ask first.
        /// </summary>
        public bool Close()
        {
            WaitIdle();
            _ui.Post(async _ =>
            {
                if (!await Resolve<IApplicationManager>().HandleApplicationExitAsync())
                    Exit();
            }, null);
            WaitIdle();
            return Exited;
        }

        /// <summary>
        /// The app is suspended (006's OnSuspending): the sync timer stops and a running sync is
        /// asked to stop and waited for until the suspending deadline (5 s).
        /// </summary>
        public void Suspend()
        {
            _syncTimer.Change(Timeout.Infinite, Timeout.Infinite);
            var sync = Resolve<ISynchronization>();
            _ui.Invoke(() => sync.CancelSync = sync.ApplicationSuspending = true);
            for (var deadline = DateTime.UtcNow.AddSeconds(5); sync.IsRunning && DateTime.UtcNow < deadline;)
                Thread.Sleep(20);
        }

        /// <summary>
        /// The app resumes (006's App_Resuming): the sync may run again, and the timer starts.
        /// </summary>
        public void Resume()
        {
            var sync = Resolve<ISynchronization>();
            _ui.Invoke(() => sync.CancelSync = sync.ApplicationSuspending = false);
            sync.ApplicationResumed = true;
            _syncTimer.Change(30000, 30000);
            WaitIdle();
        }

        /// <summary>
        /// Ends the app without asking, as ending its process does.
        /// </summary>
        public void Dispose()
        {
            Exit();
        }

        private bool Launch()
        {
            // A restart ends the debug dialog that the key handler waits for.
            _popupShown = false;
            _debugDialogClosed?.TrySetResult(null);
            var app = new App(new PlatformInitializer());
            app.SendStart();
            var events = Resolve<IEventAggregator>();
            events.GetEvent<AppRestartEvent>().Subscribe(() => _ui.Post(_ => Launch(), null));
            events.GetEvent<PopupDialogOpenedEvent>().Subscribe(() => { _popupShown = true; _popupOperations = -1; });
            events.GetEvent<PopupDialogClosingEvent>().Subscribe(() => _popupShown = false);
            events.GetEvent<WindowSizeChangedEvent>().Publish(new WindowSize(Host.WindowSize.Width, Host.WindowSize.Height));
            return true;
        }

        /// <summary>
        /// The sync timer's tick (006's TimerSync_Tick); nothing runs while no ISynchronization
        /// is registered.
        /// </summary>
        private void Sync()
        {
            ISynchronization sync;
            try
            {
                sync = Resolve<ISynchronization>();
            }
            catch (ContainerException)
            {
                return;
            }
            if (sync.IsBackgroundSyncAllowed)
                sync.Sync();
        }

        /// <summary>
        /// An error escaped to the UI thread (006's App_UnhandledException): the sync is cancelled,
        /// the error logged and shown, and the app ends once the user has read it.
        /// </summary>
        private async void Crash(Exception ex)
        {
            Errors.Add(ex);
            Console.Error.WriteLine(ex);
            if (Errors.Count > 1)
                return;
            try
            {
                Resolve<ISynchronization>().CancelSync = true;
                Resolve<ILogService>().LogException(ex.Message, $"StackTrace: {ex.StackTrace}\n\nToString: {ex}");
            }
            catch (ContainerException)
            {
            }
            await UserDialogs.Instance.AlertAsync("Dogodila se neočekivana greška. Aplikacija će se ugasiti.\n\nGreška će biti evidentirana u pos-vendor.example sustavu kako bismo ju mogli pokušati ispraviti.\n\nU slučaju da se ova greška učestalo ponavlja te vam ometa rad ili vas u njemu sprečava, molimo kontaktirajte pos-vendor.example korisničku podršku.", "Neočekivana greška :(");
            Exit();
        }

        private void Exit()
        {
            if (Exited)
                return;
            Exited = true;
            _syncTimer.Dispose();
            _platform.Stop();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            _ui.Stop();
        }

        private T AddRequest<T>(T request)
        {
            lock (_requests)
                _requests.Add(request);
            return request;
        }

        /// <summary>
        /// What the UWP platform does for the pages it shows, each time the UI thread has run out
        /// of work: every element on them is enabled (so that pending alerts are sent), the pages
        /// are laid out in the window, and Appearing and Disappearing follow what is shown.
        /// </summary>
        private void ShowPages()
        {
            var mainPage = Application.Current?.MainPage;
            if (mainPage == null)
                return;
            var roots = new[] { mainPage }.Concat(mainPage.Navigation.ModalStack).ToList();
            foreach (var root in roots)
            {
                Enable(root);
                if (root.Bounds.Size != Host.WindowSize)
                    root.Layout(new Rectangle(Point.Zero, Host.WindowSize));
            }
            var shown = Shown(roots.Last()).ToList();
            _shown.Except(shown).Reverse().ToList().ForEach(page => page.SendDisappearing());
            shown.Except(_shown).ToList().ForEach(page => page.SendAppearing());
            _shown = shown;
        }

        private void Enable(Element element)
        {
            if (element is VisualElement visual && !visual.IsPlatformEnabled)
            {
                visual.IsPlatformEnabled = true;
                visual.FocusChangeRequested += (s, e) => { SetFocus(e.Focus ? visual : null); e.Result = true; };
            }
            foreach (var child in Children(element))
                Enable(child);
        }

        /// <summary>
        /// The page and the pages shown in it; a flyout page shows its flyout beside the detail,
        /// as on a desktop.
        /// </summary>
        private static IEnumerable<Page> Shown(Page page)
        {
            var inner = page is NavigationPage navigationPage ? new[] { navigationPage.CurrentPage }
                : page is FlyoutPage flyoutPage ? new[] { flyoutPage.Flyout, flyoutPage.Detail }
                : page is TabbedPage tabbedPage ? new[] { tabbedPage.CurrentPage }
                : new Page[0];
            return new[] { page }.Concat(inner.Where(p => p != null).SelectMany(Shown));
        }

        private class PlatformInitializer : IPlatformInitializer
        {
            public void RegisterTypes(IContainerRegistry containerRegistry)
            {
                new UwpInitializer().RegisterTypes(containerRegistry);
                containerRegistry.RegisterSingleton<IPrintService, PrintService>();
                containerRegistry.RegisterSingleton<IVersionService, VersionService>();
                containerRegistry.RegisterSingleton<IMigrationService, MigrationService>();
                containerRegistry.RegisterSingleton<IKeyboardHelperService, KeyboardHelperService>();
                containerRegistry.RegisterSingleton<IToastService, ToastService>();
                containerRegistry.RegisterSingleton<ISystemService, SystemService>();
            }
        }

        private class FileRequest
        {
            public string[] Types;
            public readonly System.Threading.Tasks.TaskCompletionSource<string> Result = new System.Threading.Tasks.TaskCompletionSource<string>();
        }
    }
}
