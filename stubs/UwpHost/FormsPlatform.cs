// Stand-in for Xamarin.Forms.Platform.UWP without a screen: the platform services that Forms.Init
// installs (Device.PlatformServices, Device.Info, the animation ticker, the system resources
// provider), here posting to the host's UI thread and measuring text by its length.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace UwpHost
{
    public class FormsPlatform : IPlatformServices
    {
        private readonly UiThread _ui;
        private readonly Action _quit;
        private readonly HashSet<Timer> _timers = new HashSet<Timer>();

        public FormsPlatform(UiThread ui, Size screen, Action quit)
        {
            _ui = ui;
            _quit = quit;
            Ticker = new UiTicker(ui);
            Device.PlatformServices = this;
            Device.Info = new ScreenInfo(screen);
            // A UWP device may be a tablet; PRISANIX_IDIOM (Desktop, Tablet or Phone) says which.
            Device.SetIdiom(Enum.TryParse(Environment.GetEnvironmentVariable(Host.IdiomVariable), true, out TargetIdiom idiom) ? idiom : TargetIdiom.Desktop);
            Xamarin.Forms.Internals.Ticker.SetDefault(Ticker);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        public UiTicker Ticker { get; }

        public bool IsInvokeRequired => !_ui.IsCurrent;

        /// <summary>
        /// Always Light in this stub, unlike Xamarin.Forms on UWP, which follows the app's theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.UWP;

        public void BeginInvokeOnMainThread(Action action)
        {
            _ui.Post(_ => action(), null);
        }

        Ticker IPlatformServices.CreateTicker()
        {
            return Ticker;
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        /// <summary>
        /// The sizes of UWP's type ramp.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small:
                case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 28;
                case NamedSize.Subtitle: return 20;
                case NamedSize.Header: return 46;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return new HttpClient().GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // Throws here, unlike Xamarin.Forms on UWP, which gives a store in the app's local
            // folder.
            throw new NotSupportedException("No isolated storage here");
        }

        public void OpenUriAction(Uri uri)
        {
            // Only prints the address, unlike Xamarin.Forms on UWP, which hands it to the system
            // launcher.
            Console.WriteLine("Browser: " + uri.AbsoluteUri);
        }

        /// <summary>
        /// The callback runs on the UI thread after each interval until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _ui.Post(__ =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    Forget(timer);
            }, null));
            lock (_timers)
                _timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            _quit();
        }

        /// <summary>
        /// Text is measured as 0.6 of the font size a character and 1.4 a line, wrapped to the
        /// width; buttons and entries get a frame around it.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = view.GetType().GetProperty("Text")?.GetValue(view) as string ?? "";
            var fontSize = view.GetType().GetProperty("FontSize")?.GetValue(view) as double? ?? 14;
            var frame = view is Button || view is InputView ? 16 : 0;
            var width = Math.Min(text.Length * fontSize * 0.6, Math.Max(widthConstraint - frame, fontSize));
            var lines = width == 0 ? 1 : Math.Ceiling(text.Length * fontSize * 0.6 / width);
            return new SizeRequest(new Size(width + frame, lines * fontSize * 1.4 + frame));
        }

        public void Stop()
        {
            lock (_timers)
                _timers.ToList().ForEach(Forget);
            Ticker.Stop();
        }

        private void Forget(Timer timer)
        {
            lock (_timers)
                _timers.Remove(timer);
            timer.Dispose();
        }

        private class ScreenInfo : DeviceInfo
        {
            public ScreenInfo(Size screen)
            {
                PixelScreenSize = screen;
                ScaledScreenSize = screen;
            }

            public override Size PixelScreenSize { get; }

            public override Size ScaledScreenSize { get; }

            /// <summary>
            /// Fixed at 1 in this stub, so pixel and scaled sizes match; UWP reads it from the
            /// display.
            /// </summary>
            public override double ScalingFactor => 1;
        }

        private class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                // Empty in this stub, unlike UWP, which supplies entries for the Device.Styles
                // keys.
                return new ResourceDictionary();
            }
        }
    }

    /// <summary>
    /// Drives Forms animations (FadeTo and the like) at 60 frames a second on the UI thread.
    /// </summary>
    public class UiTicker : Ticker
    {
        private readonly UiThread _ui;
        private Timer _timer;

        public UiTicker(UiThread ui)
        {
            _ui = ui;
        }

        public bool IsRunning => _timer != null;

        public void Stop()
        {
            DisableTimer();
        }

        protected override void EnableTimer()
        {
            _timer = new Timer(_ => _ui.Post(__ => SendSignals(), null), null, 0, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
