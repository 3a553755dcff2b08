/*
 * Hosts the UWP side of a Xamarin.Forms app: it forces the hr-HR culture, builds the root frame,
 * starts Xamarin.Forms with its renderer assemblies and passes window, keyboard, update and
 * lifecycle events on as Prism events. Most handlers resolve services from FormsApp.AppContainer
 * on each call, and `_eventAggregator` is only set in OnLaunched, so handlers that use it need
 * launch to have happened first. A registered in-process background task checks the Store for
 * updates and keeps the results in `context` and `updates`; the update-confirmed handler later
 * installs from those same fields. Content_PreviewKeyDown classifies each key and sets flags that
 * App_KeyDown reads to decide whether to publish the key, swallow it or run a Ctrl shortcut.
 * Suspend, resume and a 30-second timer start and stop periodic synchronization.
 */
using Acr.UserDialogs;
using DryIoc;
using dotMorten.Xamarin.Forms;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Log;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Services.Api;
using Veltator.Prisanix.ClientV2.Sync;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Veltator.Prisanix.ClientV2.Uwp.Renderers;
using Prism.Events;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.ApplicationModel.Background;
using Windows.ApplicationModel.Core;
using Windows.ApplicationModel.Resources.Core;
using Windows.Foundation;
using Windows.Globalization;
using Windows.Graphics.Display;
using Windows.Services.Store;
using Windows.System;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Core.Preview;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.UWP;
using FormsApp = Veltator.Prisanix.ClientV2.App;
using VirtualKey = Windows.System.VirtualKey;

namespace Veltator.Prisanix.ClientV2.UWP
{
    public sealed partial class App : Application, IKeyboardListener
    {

        /// <summary>
        /// Runs TimerSync_Tick every 30 seconds; started in OnLaunched and App_Resuming, stopped in
        /// OnSuspending.
        /// </summary>
        DispatcherTimer timerSync;
        IEventAggregator _eventAggregator;
        /// <summary>
        /// Set by OnCanceled while a background task runs; CheckForApplicationUpdates returns at
        /// once if it is set. Reset at the start of each background activation.
        /// </summary>
        bool _taskCancelRequested;
        bool _skipBackgroundTask;
        IBackgroundTaskInstance _taskInstance;
        /// <summary>
        /// Store context created lazily on the first update check and reused by the update install
        /// handler.
        /// </summary>
        StoreContext context;
        /// <summary>
        /// Update list from the last check; OnApplicationUpdateConfirmedEvent passes exactly this
        /// list to the Store install calls.
        /// </summary>
        IReadOnlyList<StorePackageUpdate> updates;
        /// <summary>
        /// True when the last key went to an editable text box (or an Enter that the box should
        /// keep), so App_KeyDown does not publish it as a window-level key.
        /// </summary>
        bool isEntryKeyDown;
        /// <summary>
        /// Set when a search entry consumed Enter/Tab/arrows/Escape; App_KeyDown reads and clears
        /// it.
        /// </summary>
        bool isSearchEntryKeyDown;
        /// <summary>
        /// Set when Enter or Escape came from an app list item; App_KeyDown reads and clears it.
        /// </summary>
        bool isAutoSuggestListViewKeyDown;
        /// <summary>
        /// Means "the previous key was Ctrl", not that Ctrl is held: any other key clears it, so
        /// only Ctrl followed directly by F1, F2 or F12 runs a shortcut.
        /// </summary>
        bool isCtrlKeyPressed;
        /// <summary>
        /// Stays true while the debug dialog is open, so a Ctrl press is not armed for another
        /// shortcut then.
        /// </summary>
        bool isDialogShown;

        /// <summary>
        /// Wires the lifecycle handlers and builds the sync timer; the timer is only started later
        /// in OnLaunched.
        /// </summary>
        public App()
        {

            _taskCancelRequested = false;
            _skipBackgroundTask = false;
            context = null;

            this.InitializeComponent();
            Suspending += OnSuspending;
            Resuming += App_Resuming;
            UnhandledException += App_UnhandledException;

            timerSync = new DispatcherTimer();
            timerSync.Interval = new TimeSpan(0, 0, 30);
            timerSync.Tick += TimerSync_Tick;

        }

        /// <summary>
        /// Forces the hr-HR culture on both the .NET thread and WinRT resources before any UI
        /// exists. The resource contexts are reset so resources loaded afterwards use the language
        /// override.
        /// </summary>
        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            var culture = new System.Globalization.CultureInfo("hr-HR");
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            ApplicationLanguages.PrimaryLanguageOverride = "hr-HR";
            ResourceContext.GetForCurrentView().Reset();
            ResourceContext.GetForViewIndependentUse().Reset();

            Frame rootFrame = Window.Current.Content as Frame;
            // Sets the preferred launch size before the window is activated.
            MaximizeWindowOnLoad();

            // Plugin and Xamarin.Forms setup runs only when no frame exists yet; a later
            // activation of a running app reuses the existing frame.
            if (rootFrame is null)
            {
                rootFrame = new Frame();
                rootFrame.NavigationFailed += OnNavigationFailed;

                Rg.Plugins.Popup.Popup.Init();
                FFImageLoading.Forms.Platform.CachedImageRenderer.Init();

                // Xamarin.Forms.Init gets the assemblies that hold custom renderers and controls
                // so it can find them; a control whose renderer assembly is missing from this list
                // may not render.
                var assemblies = new System.Collections.Generic.List<System.Reflection.Assembly>
                {
                    typeof(FFImageLoading.Forms.CachedImage).GetTypeInfo().Assembly,
                    typeof(FFImageLoading.Forms.Platform.CachedImageRenderer).GetTypeInfo().Assembly,
                    typeof(Sharpnado.Shades.UWP.UWPShadowsRenderer).GetTypeInfo().Assembly,
                    typeof(Xamarin.Forms.PancakeView.UWP.PancakeViewRenderer).GetTypeInfo().Assembly,
                    typeof(ImageCircle.Forms.Plugin.UWP.ImageCircleRenderer).GetTypeInfo().Assembly,
                    typeof(Telerik.XamarinForms.DataControlsRenderer.UWP.ItemTapCommand).GetTypeInfo().Assembly,
                    typeof(Telerik.XamarinForms.Primitives.RadBorder).GetTypeInfo().Assembly,
                    typeof(Telerik.XamarinForms.PrimitivesRenderer.UWP.BorderRenderer).GetTypeInfo().Assembly,
                    typeof(Telerik.XamarinForms.Common.UWP.WindowsNumberFormatSelector).GetTypeInfo().Assembly,
                    typeof(dotMorten.Xamarin.Forms.AutoSuggestBox).GetTypeInfo().Assembly,
                };
                // Popup plugin adds its own assemblies to the same list before Forms.Init.
                assemblies.AddRange(Rg.Plugins.Popup.Popup.GetExtraAssemblies());
                Xamarin.Forms.Forms.Init(e, assemblies);

                Window.Current.Content = rootFrame;
            }

            if (rootFrame.Content is null)
            {
                rootFrame.Navigate(typeof(MainPage), e.Arguments);
            }

            var currentView = SystemNavigationManagerPreview.GetForCurrentView();
            // Each handler is removed before being added so that running OnLaunched more than once
            // leaves just one subscription.
            currentView.CloseRequested -= App_CloseRequested;
            currentView.CloseRequested += App_CloseRequested;

            Window.Current.Activate();

            Window.Current.Content.PreviewKeyDown -= Content_PreviewKeyDown;
            Window.Current.Content.PreviewKeyDown += Content_PreviewKeyDown;

            Window.Current.SizeChanged -= Current_SizeChanged;
            Window.Current.SizeChanged += Current_SizeChanged;
            CoreWindow.GetForCurrentThread().KeyDown -= App_KeyDown;
            CoreWindow.GetForCurrentThread().KeyDown += App_KeyDown;

            timerSync.Start();
            // Background task registration runs in an async void method, so OnLaunched goes on
            // without waiting for it.
            configureBackgroundTasks();

            // The only place `_eventAggregator` is set; handlers for size changes, keys and
            // updates use this instance.
            _eventAggregator = DryIoc.Resolver.Resolve<IEventAggregator>(FormsApp.AppContainer);
            _eventAggregator.GetEvent<ApplicationUpdateConfirmedEvent>().Unsubscribe(OnApplicationUpdateConfirmedEvent);
            _eventAggregator.GetEvent<ApplicationUpdateConfirmedEvent>().Subscribe(OnApplicationUpdateConfirmedEvent);
            _eventAggregator.GetEvent<AppRestartEvent>().Unsubscribe(OnAppRestartEvent);
            _eventAggregator.GetEvent<AppRestartEvent>().Subscribe(OnAppRestartEvent);

            // SizeChanged only reports later changes, so the current visible bounds are published
            // once here to give subscribers a starting size.
            ApplicationView appView = ApplicationView.GetForCurrentView();
            double windowWidth = appView.VisibleBounds.Width;
            double windowHeight = appView.VisibleBounds.Height;
            _eventAggregator.GetEvent<WindowSizeChangedEvent>().Publish(new Common.WindowSize(windowWidth, windowHeight));
        }

        /// <summary>
        /// Relays each window resize to Forms code as a WindowSizeChangedEvent with the new width
        /// and height.
        /// </summary>
        private void Current_SizeChanged(object sender, WindowSizeChangedEventArgs e)
        {
            _eventAggregator.GetEvent<WindowSizeChangedEvent>().Publish(new Common.WindowSize(e.Size.Width, e.Size.Height));
        }

        /// <summary>
        /// Sizes the window to the whole screen in view pixels. Example: a 3840×2160 raw display
        /// with RawPixelsPerViewPixel 1.5 gives 2560×1440; an Invalid ResolutionScale uses a scale
        /// of 1.
        /// </summary>
        private void MaximizeWindowOnLoad()
        {
            var displayInfo = DisplayInformation.GetForCurrentView();
            var displaySize = new Size(displayInfo.ScreenWidthInRawPixels, displayInfo.ScreenHeightInRawPixels);
            var scale = displayInfo.ResolutionScale == ResolutionScale.Invalid ? 1 : displayInfo.RawPixelsPerViewPixel;
            var availableSize = new Size(displaySize.Width / scale, displaySize.Height / scale);

            ApplicationView.PreferredLaunchViewSize = new Size(availableSize.Width, availableSize.Height);

            // Only under the Auto windowing mode does it try to resize the current window; in
            // other modes it just stores the preferred size.
            if (ApplicationView.PreferredLaunchWindowingMode == ApplicationViewWindowingMode.Auto)
            {
                bool resized = false;
                double width = availableSize.Width;
                double height = availableSize.Height;

                // Tries the full size, then shrinks width and height by 1 view pixel per failed
                // attempt. The loop also ends once either side falls under 500, even though no
                // resize succeeded, so a 1920×1080 start ends after at most 581 tries.
                while (!resized)
                {
                    resized = ApplicationView.GetForCurrentView().TryResizeView(new Size(width, height));
                    if (!resized)
                    {
                        width--;
                        height--;
                    }

                    if ((width < 500) || (height < 500))
                        resized = true;
                }
            }

            // Makes later launches open at the size stored above.
            ApplicationView.PreferredLaunchWindowingMode = ApplicationViewWindowingMode.PreferredLaunchViewSize;
        }

        /// <summary>
        /// Calls unregisterBackgroundTasks before registering, so repeated launches keep one
        /// registration. The access result from RequestAccessAsync is not checked.
        /// </summary>
        private async void configureBackgroundTasks()
        {
            unregisterBackgroundTasks();

            var backgroundTaskAccess = await BackgroundExecutionManager.RequestAccessAsync();

            // No TaskEntryPoint is set, so the task runs in-process and arrives through
            // OnBackgroundActivated; its name is what that method matches on.
            BackgroundTaskBuilder builder = new BackgroundTaskBuilder
            {
                Name = nameof(CheckForApplicationUpdates)
            };

            // Fires about every 15 minutes and keeps firing, because oneShot is false.
            TimeTrigger trigger = new TimeTrigger(15, false);
            builder.SetTrigger(trigger);
            builder.Register();
        }

        /// <summary>
        /// Runs the update check only for the task named after CheckForApplicationUpdates. Any
        /// exception from the check or setup is swallowed so a failing background run does not
        /// surface.
        /// </summary>
        protected override async void OnBackgroundActivated(BackgroundActivatedEventArgs args)
        {
            try
            {
                base.OnBackgroundActivated(args);

                if (_skipBackgroundTask)
                {
                    return;
                }

                _taskCancelRequested = false;
                // The Canceled handler is attached to this instance so that cancellation sets
                // `_taskCancelRequested` for the check in progress.
                _taskInstance = args.TaskInstance;

                if (_taskInstance?.Task.Name == nameof(CheckForApplicationUpdates))
                {
                    _taskInstance.Canceled += OnCanceled;

                    await CheckForApplicationUpdates();
                }

            }
            catch
            {
            }
        }

        private void OnCanceled(IBackgroundTaskInstance sender, BackgroundTaskCancellationReason reason)
        {
            _taskCancelRequested = true;
        }

        #region [Background Tasks]
        /// <summary>
        /// Asks the Store for app and optional package updates and records the outcome on
        /// IApplicationManager. It does nothing if the container has no manager or OnLaunched never
        /// set `_eventAggregator`, which can happen when the app is activated only in the
        /// background.
        /// </summary>
        private async Task CheckForApplicationUpdates()
        {
            if (_taskCancelRequested || _skipBackgroundTask) return;

            IApplicationManager applicationManager;
            applicationManager = FormsApp.AppContainer?.Resolve<IApplicationManager>();
            if (applicationManager == null || _eventAggregator == null) return;

            try
            {
                if (context == null)
                {
                    context = StoreContext.GetDefault();
                }

                // Silent download ability is recorded before the query so the manager knows it
                // even when the query fails.
                applicationManager.ApplicationSilentUpdateAvailable = context.CanSilentlyDownloadStorePackageUpdates;

                IReadOnlyList<StorePackageUpdate> updates = await context.GetAppAndOptionalStorePackageUpdatesAsync();

                this.updates = updates;

                // Any update marks an update as available; if even one is Mandatory the manager
                // also marks a mandatory update, and subscribers get
                // ApplicationUpdateAvailableEvent. An empty list or any exception clears the
                // available flag.
                if (this.updates.Count > 0)
                {
                    applicationManager.ApplicationUpdateAvailable = true;
                    applicationManager.ApplicationMandatoryUpdateAvailable = this.updates.Any(x => x.Mandatory == true);
                    _eventAggregator.GetEvent<ApplicationUpdateAvailableEvent>().Publish();
                }
                else
                {
                    applicationManager.ApplicationUpdateAvailable = false;
                }
            }
            catch
            {
                applicationManager.ApplicationUpdateAvailable = false;
            }

        }

        /// <summary>
        /// Installs the updates found by the last check, showing a loading dialog whose title
        /// tracks progress. It reads `context` and `updates` as CheckForApplicationUpdates left
        /// them, so that check must have finished first. Afterwards it logs the outcome and reports
        /// failure or completion through events.
        /// </summary>
        private async void OnApplicationUpdateConfirmedEvent()
        {
            StorePackageUpdateResult result = null;
            bool updateFailed = false;
            string errorMessage = string.Empty;
            string updateResult = string.Empty;
            IProgressDialog loadingDialog = null;

            try
            {
                try
                {
                    string baseTitle = "Nadogradnja aplikacije...";
                    using (loadingDialog = UserDialogs.Instance.Loading(baseTitle, null, null, true, null))
                    {
                        // The dialog stays up for two seconds before the Store call starts.
                        await Task.Delay(2000);

                        bool StorePackageUpdatesAvailable = context.CanSilentlyDownloadStorePackageUpdates;
                        // When silent download is allowed the install runs without a Store prompt;
                        // otherwise the Request variant lets the Store show its own UI.
                        if (StorePackageUpdatesAvailable)
                        {
                            IAsyncOperationWithProgress<StorePackageUpdateResult, StorePackageUpdateStatus> asyncInfo
                                = context.TrySilentDownloadAndInstallStorePackageUpdatesAsync(updates);

                            // Progress may arrive off the UI thread, so the dialog title is
                            // changed through the main view dispatcher. Example:
                            // PackageDownloadProgress 0.537 rounds to 54, so the title ends in "
                            // 54%".
                            asyncInfo.Progress = async (operation, progress) =>
                            {
                                await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                                {
                                    _eventAggregator.GetEvent<ApplicationUpdateProgressEvent>().Publish(progress.PackageDownloadProgress);
                                    double progressPercentage = Math.Round(progress.PackageDownloadProgress * 100, 0);
                                    loadingDialog.Title = $"{baseTitle} {progressPercentage}%";
                                });
                            };

                            result = await asyncInfo.AsTask();

                        }
                        else
                        {
                            IAsyncOperationWithProgress<StorePackageUpdateResult, StorePackageUpdateStatus> asyncInfo
                                = context.RequestDownloadAndInstallStorePackageUpdatesAsync(updates);

                            asyncInfo.Progress = async (operation, progress) =>
                            {
                                await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                                {
                                    _eventAggregator.GetEvent<ApplicationUpdateProgressEvent>().Publish(progress.PackageDownloadProgress);
                                    double progressPercentage = Math.Round(progress.PackageDownloadProgress * 100, 0);
                                    loadingDialog.Title = $"{baseTitle} {progressPercentage}%";
                                });
                            };

                            result = await asyncInfo.AsTask();
                        }

                        // A null result is reported as "STATE UNKNOWN" in the log and in the
                        // failure alert.
                        updateResult = result?.OverallState.ToString() ?? "STATE UNKNOWN";
                    }
                }
                catch (Exception e)
                {
                    // Hidden here as well as in finally so the dialog is off screen before the
                    // error is recorded.
                    loadingDialog?.Hide();
                    updateFailed = true;
                    errorMessage = e?.ToString() ?? "exception empty";
                }
            }
            finally
            {
                loadingDialog?.Hide();
                loadingDialog?.Dispose();

                // Logging failures are swallowed so the user still gets the result dialog.
                try
                {
                    var logService = FormsApp.AppContainer?.Resolve<ILogService>();
                    if (updateFailed)
                        logService?.LogInfo($"App update: {updateResult}, errorMessage={errorMessage}");
                    else
                        logService?.LogInfo($"App update: {updateResult}");
                }
                catch { }

                // Counts as failure on an exception, a null result, or any overall state other
                // than Completed; the user sees an alert and ApplicationUpdateFailedEvent carries
                // the state text.
                if (updateFailed || result is null || result.OverallState != StorePackageUpdateState.Completed)
                {
                    await UserDialogs.Instance.AlertAsync($"Nadogradnja aplikacije nije uspjela. Razlog: {updateResult} {errorMessage}\n\nMolimo pokušajte kasnije.", "Greška", null);
                    _eventAggregator.GetEvent<ApplicationUpdateFailedEvent>().Publish(updateResult);
                }
                else
                {
                    try
                    {
                        var applicationManager = DryIoc.Resolver.Resolve<IApplicationManager>(FormsApp.AppContainer);

                        if (applicationManager != null)
                        {
                            // After a mandatory update, background tasks are unregistered and a
                            // restart is flagged on the manager rather than done here. With no
                            // manager resolved, the app exits.
                            if (applicationManager.ApplicationMandatoryUpdateAvailable)
                            {
                                unregisterBackgroundTasks();
                                applicationManager.ApplicationRestartRequired = true;
                            }
                        }
                        else
                        {
                            global::Windows.UI.Xaml.Application.Current.Exit();
                        }
                    }
                    finally
                    {
                        // ApplicationUpdateCompletedEvent is published in finally, so it fires
                        // after any successful install, even if the manager step throws.
                        _eventAggregator?.GetEvent<ApplicationUpdateCompletedEvent>().Publish();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Tries CoreApplication.RequestRestartAsync ten times, waiting 500 ms after each try,
        /// whether the call throws or returns a failure reason. If control comes back after all ten
        /// (about five seconds) the user is told to restart the app by hand.
        /// </summary>
        private async void OnAppRestartEvent()
        {
            unregisterBackgroundTasks();

            for (int i = 0; i < 10; i++)
            {
                try
                {
                    await CoreApplication.RequestRestartAsync(string.Empty);
                }
                catch
                { }
                finally
                {
                    await Task.Delay(500);
                }
            }

            UserDialogs.Instance.Alert("Ponovno pokretanje aplikacije nije uspjelo. Molimo da sami ugasite i ponovno pokrenete aplikaciju.", "Greška", null);
        }

        /// <summary>
        /// The deferral keeps the close request pending while the manager decides asynchronously. A
        /// true result sets Handled and cancels the close; only a close that goes ahead unregisters
        /// background tasks.
        /// </summary>
        private async void App_CloseRequested(object sender, SystemNavigationCloseRequestedPreviewEventArgs e)
        {
            var closeRequestedDeferral = e.GetDeferral();

            var applicationManager = DryIoc.Resolver.Resolve<IApplicationManager>(FormsApp.AppContainer);
            SystemNavigationCloseRequestedPreviewEventArgs closeRequestedEventArgs = e;

            bool result = await applicationManager?.HandleApplicationExitAsync();
            closeRequestedEventArgs.Handled = result;
            closeRequestedEventArgs = null;

            if (!e.Handled)
                unregisterBackgroundTasks();

            closeRequestedDeferral.Complete();
        }


        /// <summary>
        /// Looks at each key before the focused control gets it, routes search-entry and list keys
        /// to Forms code, swallows keys that would misbehave in some controls, and sets the flags
        /// that App_KeyDown reads afterwards.
        /// </summary>
        private void Content_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
        {
            bool isKeyDownNavigation = e.Key == VirtualKey.Home || e.Key == VirtualKey.End;
            bool isKeyDownEnter = e.Key == VirtualKey.Enter;
            bool isKeyDownTab = e.Key == VirtualKey.Tab;
            bool isKeyDownArrowDown = e.Key == VirtualKey.Down;
            bool isKeyDownArrowUp = e.Key == VirtualKey.Up;
            bool isKeyDownEscape = e.Key == VirtualKey.Escape;

            bool isXamarinFormsTextBoxOriginalSource = e.OriginalSource is Xamarin.Forms.Platform.UWP.FormsTextBox;
            var formsTextBox = e.OriginalSource as Xamarin.Forms.Platform.UWP.FormsTextBox;

            // An item counts as an app list item only if its content type's full name starts with
            // the app's namespace; those items are taken to be autosuggest results.
            var isListViewOriginalSource = e.OriginalSource is ListViewItem && (e.OriginalSource as ListViewItem).Content != null &&
                                            (e.OriginalSource as ListViewItem).Content.GetType().FullName.StartsWith("Veltator.Prisanix.ClientV2");

            isAutoSuggestListViewKeyDown = isListViewOriginalSource && (isKeyDownEnter || isKeyDownEscape);

            bool isRendererSearchEntry = isXamarinFormsTextBoxOriginalSource && formsTextBox.Parent is DefaultEntryRenderer;
            DefaultEntryRenderer formsTextBoxParentRenderer = formsTextBox != null && formsTextBox.Parent != null ? formsTextBox.Parent as DefaultEntryRenderer : null;
            // In a SearchEntry, Enter, Tab, Up, Down and Escape go to Forms code as
            // SearchEntryKeyDownHandledEvent and are marked handled, so the text box itself never
            // sees them. The cast to Events.VirtualKey relies on both enums sharing numeric
            // values.
            if (
                    isRendererSearchEntry && formsTextBoxParentRenderer != null &&
                    formsTextBoxParentRenderer.Element is Veltator.Prisanix.ClientV2.UI.Renderers.SearchEntry &&
                    (isKeyDownEnter || isKeyDownTab || isKeyDownArrowDown || isKeyDownArrowUp || isKeyDownEscape)
                )
            {
                isSearchEntryKeyDown = true;

                var eventAggregator = DryIoc.Resolver.Resolve<IEventAggregator>(FormsApp.AppContainer);
                eventAggregator.GetEvent<SearchEntryKeyDownHandledEvent>().Publish((Events.VirtualKey)e.Key);
                e.Handled = true;

            }
            else if (isListViewOriginalSource)
            {
                // Keys on app list items are published the same way but left unhandled, so the
                // list still reacts to them.
                var eventAggregator = DryIoc.Resolver.Resolve<IEventAggregator>(FormsApp.AppContainer);
                eventAggregator.GetEvent<SearchEntryKeyDownHandledEvent>().Publish((Events.VirtualKey)e.Key);
            }
            else
            {
                bool isXamarinFormsComboBoxOriginalSource = e.OriginalSource is Xamarin.Forms.Platform.UWP.FormsComboBox;
                bool isComboBoxItemOriginalSource = e.OriginalSource is ComboBoxItem;

                // Home and End are swallowed everywhere except editable text boxes, where they
                // still move the caret.
                if (isKeyDownNavigation)
                {
                    isEntryKeyDown = isXamarinFormsTextBoxOriginalSource && !formsTextBox.IsReadOnly;

                    if (isEntryKeyDown == false)
                        e.Handled = true;
                }
                else if (isKeyDownEnter)
                {
                    // Enter stays with a text box if it accepts returns or the current page name
                    // ends in "InvoiceViewerPdfDialog"; Enter on a combo box item stays with it
                    // too. Any such case sets isEntryKeyDown so App_KeyDown does not publish it.
                    var applicationManager = FormsApp.AppContainer?.Resolve<IApplicationManager>();
                    var isInvoiceViewDialog = applicationManager.CurrentPage.EndsWith("InvoiceViewerPdfDialog");
                    isEntryKeyDown = isComboBoxItemOriginalSource || (isXamarinFormsTextBoxOriginalSource && (formsTextBox.AcceptsReturn || isInvoiceViewDialog));


                    // Enter is swallowed on combo boxes and password boxes.
                    if (isListViewOriginalSource || isXamarinFormsComboBoxOriginalSource || (isXamarinFormsTextBoxOriginalSource && formsTextBox.IsPassword))
                        e.Handled = true;
                }
                else
                {
                    isEntryKeyDown = false;
                }

                // F10 is published as a window key and marked handled here, whatever the focused
                // element.
                if (e.Key == VirtualKey.F10)
                {
                    var eventAggregator = DryIoc.Resolver.Resolve<IEventAggregator>(FormsApp.AppContainer);
                    eventAggregator.GetEvent<WindowsKeyDownEvent>().Publish(Events.VirtualKey.F10);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handles CoreWindow key presses: runs Ctrl shortcuts and otherwise publishes the key as
        /// WindowsKeyDownEvent unless Content_PreviewKeyDown left the key to a control. The Ctrl
        /// press itself is never published.
        /// </summary>
        private async void App_KeyDown(CoreWindow sender, KeyEventArgs args)
        {
            var dialogService = DryIoc.Resolver.Resolve<IDialogService>(FormsApp.AppContainer);

            if (isDialogShown == false && isCtrlKeyPressed == false && args.VirtualKey == VirtualKey.Control)
            {
                isCtrlKeyPressed = true;
            }
            else if (isCtrlKeyPressed && args.VirtualKey == VirtualKey.F1)
            {
                isCtrlKeyPressed = false;
                isDialogShown = true;
                // isDialogShown stays true until the debug dialog closes, so Ctrl is not armed
                // meanwhile.
                await dialogService.ShowDialogAsync("DebugDialog");
                isDialogShown = false;
            }
            else if (isCtrlKeyPressed && args.VirtualKey == VirtualKey.F2)
            {
                isCtrlKeyPressed = false;

                // Ctrl+F2 clears saved window state, sets a 1366×768 launch size and asks for a
                // restart through AppRestartEvent, so the app opens at that size.
                ApplicationView.ClearAllPersistedState();
                ApplicationView.PreferredLaunchViewSize = new Size(1366.0, 768.0);
                ApplicationView.PreferredLaunchWindowingMode = ApplicationViewWindowingMode.PreferredLaunchViewSize;

                _eventAggregator.GetEvent<AppRestartEvent>().Publish();
            }
            else if (isCtrlKeyPressed && args.VirtualKey == VirtualKey.F12)
            {
                isCtrlKeyPressed = false;

                _eventAggregator.GetEvent<ShowAdvancedOptionsEvent>().Publish();
            }
            else
            {
                isCtrlKeyPressed = false;

                // Escape (27) and Enter (13) already handled by a search entry or list item are
                // negated, e.g. 27 becomes −27, and the keyCode > 0 check then stops a second
                // publish. Both flags are cleared here, so they last for one key only.
                int keyCode = (int)args.VirtualKey;
                if (isSearchEntryKeyDown || isAutoSuggestListViewKeyDown)
                {
                    if (keyCode == 27 || keyCode == 13)
                        keyCode *= -1;
                    isSearchEntryKeyDown = false;
                    isAutoSuggestListViewKeyDown = false;
                }

                if (isEntryKeyDown == false && keyCode > 0)
                    _eventAggregator.GetEvent<WindowsKeyDownEvent>().Publish((Events.VirtualKey)keyCode);
            }
        }

        /// <summary>
        /// Turns a failed frame navigation into an exception that names the page type.
        /// </summary>
        private void OnNavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            throw new Exception("Failed to load Page " + e.SourcePageType.FullName);
        }

        /// <summary>
        /// Stops the timer and tells the sync service to cancel and that suspension is under way,
        /// then holds the deferral until sync stops or time runs out. 250 ms of the deadline is
        /// kept back: with 5000 ms left it waits at most 4750 ms, and with 250 ms or less it
        /// completes at once.
        /// </summary>
        private async void OnSuspending(object sender, SuspendingEventArgs e)
        {
            var deferral = e.SuspendingOperation.GetDeferral();
            timerSync.Stop();

            var syncService = FormsApp.AppContainer?.Resolve<ISynchronization>();

            syncService.CancelSync = true;
            syncService.ApplicationSuspending = true;

            var remainingTimeUntilDeadline = e.SuspendingOperation.Deadline.Subtract(DateTimeOffset.Now);
            const int NUMBER_OF_MS_TO_RESERVE = 250;

            try
            {
                if (remainingTimeUntilDeadline.TotalMilliseconds > NUMBER_OF_MS_TO_RESERVE)
                {
                    remainingTimeUntilDeadline = remainingTimeUntilDeadline.Subtract(TimeSpan.FromMilliseconds(NUMBER_OF_MS_TO_RESERVE));

                    // RunAsync returns once the async handler first awaits, so the deferral is
                    // completed inside the handler after Task.WhenAny, not after this await.
                    await CoreApplication.MainView.CoreWindow.Dispatcher.RunAsync(CoreDispatcherPriority.High,
                        async () =>
                        {
                            await Task.WhenAny( WaitForSynchronizationToFinish(), WaitForDeadline(remainingTimeUntilDeadline));
                            deferral.Complete();
                        });
                }
                else
                {
                    deferral.Complete();
                }
            }
            catch
            {
                deferral.Complete();
            }
        }

        /// <summary>
        /// Polls IsRunning every 20 ms; the task finishes only when sync stops, so callers pair it
        /// with a deadline.
        /// </summary>
        private async Task WaitForSynchronizationToFinish()
        {
            var syncService = FormsApp.AppContainer?.Resolve<ISynchronization>();

            while (syncService.IsRunning)
            {
                await Task.Delay(20);
            }
        }

        private async Task WaitForDeadline(TimeSpan timeToWait)
        {
            await Task.Delay(timeToWait);
        }



        /// <summary>
        /// Reverses OnSuspending: clears the cancel and suspending flags, marks the app as resumed
        /// and restarts the timer.
        /// </summary>
        private void App_Resuming(object sender, object e)
        {
            var syncService = FormsApp.AppContainer?.Resolve<ISynchronization>();
            syncService.CancelSync = false;
            syncService.ApplicationSuspending = false;
            syncService.ApplicationResumed = true;

            timerSync.Start();
        }

        /// <summary>
        /// Marks every unhandled exception as handled. Exceptions whose stack trace passes through
        /// FormsTextBox.OnKeyDown are only written to debug output and the app keeps running. Any
        /// other exception cancels sync, unregisters background tasks, logs, tells the user and
        /// exits.
        /// </summary>
        private async void App_UnhandledException(object sender, Windows.UI.Xaml.UnhandledExceptionEventArgs e)
        {
            string exceptionStackTrace = e.Exception.StackTrace;
            e.Handled = true;

            if ((exceptionStackTrace ?? string.Empty).Contains("at Xamarin.Forms.Platform.UWP.FormsTextBox.OnKeyDown(KeyRoutedEventArgs"))
            {
                System.Diagnostics.Debug.WriteLine("FormsTextBox crash handled");
                return;
            }


            var syncService = FormsApp.AppContainer?.Resolve<ISynchronization>();
            syncService.CancelSync = true;

            unregisterBackgroundTasks();

            // Logging is wrapped so a failure there does not stop the alert and exit.
            try
            {
                var exception = e.Exception;
                string exceptionToString = exception.ToString();
                string exceptionMessage = exception.Message;
                FormsApp.AppContainer?.Resolve<ILogService>().LogException(exceptionMessage, $"StackTrace: {exceptionStackTrace}\n\nToString: {exceptionToString}");
            }
            catch
            {
            }

            await UserDialogs.Instance.AlertAsync("Dogodila se neočekivana greška. Aplikacija će se ugasiti.\n\nGreška će biti evidentirana u pos-vendor.example sustavu kako bismo ju mogli pokušati ispraviti.\n\nU slučaju da se ova greška učestalo ponavlja te vam ometa rad ili vas u njemu sprečava, molimo kontaktirajte pos-vendor.example korisničku podršku.", "Neočekivana greška :(");
            global::Windows.UI.Xaml.Application.Current.Exit();
        }

        /// <summary>
        /// Each tick starts a sync only when the service resolves and allows background sync.
        /// </summary>
        private void TimerSync_Tick(object sender, object e)
        {
            var syncService = FormsApp.AppContainer?.Resolve<ISynchronization>();
            if (syncService != null && syncService.IsBackgroundSyncAllowed)
            {
                syncService.Sync();
            }
        }
    }
}
