// Stand-in for Telerik UI for Xamarin's Telerik.XamarinForms.Common.TelerikLocalizationManager: the
// strings that Telerik controls show, looked up by key. The stand-in holds no string table of its
// own, so a key it is not given a text for reads as the key itself.
namespace Telerik.XamarinForms.Common
{
    public class TelerikLocalizationManager
    {
        public virtual string GetString(string key)
        {
            return key;
        }
    }
}
