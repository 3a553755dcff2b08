/*
 * Builds one readable line describing the device: manufacturer and model, idiom, platform (with "
 * Windows" added on UWP), OS version and 32/64-bit. Generic placeholder values for manufacturer or
 * model are dropped, and the final Trim removes the leading space when both are empty.
 */
using System;
using Xamarin.Essentials;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public static class PlatformInfoHelper
    {
        public static string GetPlatformInfo()
        {
            var manufacturer = DeviceInfo.Manufacturer;
            var model = DeviceInfo.Model;
            if (manufacturer?.ToUpper().Trim() == "SYSTEM MANUFACTURER") manufacturer = "";
            if (model?.ToUpper().Trim() == "SYSTEM PRODUCT NAME") model = "";
            var manufacturerAndModel = (manufacturer + " " + model).Trim();
            var platform = DeviceInfo.Platform.ToString();
            var idiom = DeviceInfo.Idiom.ToString();
            var version = DeviceInfo.VersionString;
            var bits = Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit";
            var windowsSuffix = DeviceInfo.Platform == DevicePlatform.UWP ? " Windows" : "";
            return (manufacturerAndModel + " " + idiom + " " + platform + windowsSuffix + " " + version + " " + bits).Trim();
        }
    }
}
