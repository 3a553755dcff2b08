// Stand-in for Xamarin.CommunityToolkit's LocalizationResourceManager: the texts of the resource
// set the app gives it, in the current UI culture.
using System.Globalization;
using System.Resources;

namespace Xamarin.CommunityToolkit.Helpers
{
    public class LocalizationResourceManager
    {
        private ResourceManager _resourceManager;

        public static LocalizationResourceManager Current { get; } = new LocalizationResourceManager();

        public void Init(ResourceManager resource) => _resourceManager = resource;

        public string this[string text] => _resourceManager?.GetString(text, CultureInfo.CurrentUICulture) ?? text;
    }
}
