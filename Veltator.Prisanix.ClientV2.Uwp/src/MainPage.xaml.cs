/*
 * Builds a diagnostic title for the current app window from a fixed label, the app version, the
 * visible window size and the application manager's current page. Any exception is swallowed, so
 * the title may end up only partly set.
 */
using Veltator.Prisanix.ClientV2.Uwp.Services;
using Windows.UI.Core;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace Veltator.Prisanix.ClientV2.UWP
{
    public sealed partial class MainPage
    {
        private IApplicationManager _applicationManager;

        private void setWindowTitle()
        {
            try
            {
                var view = ApplicationView.GetForCurrentView();
                view.Title = "DEBUG";

                view.Title += $" v{new VersionService().GetVersion()}";

                var visibleWidth = view.VisibleBounds.Width;
                var visibleHeight = view.VisibleBounds.Height;
                // The title is built up in steps, so a throw here keeps the label and version
                // already written.
                view.Title += $", RESOLUTION=({visibleWidth},{visibleHeight}) {_applicationManager.CurrentPage}";
            }
            catch
            {
                // ignored
            }
        }
    }
}
