// Stand-in for Xamarin.Essentials' DeviceInfo, DevicePlatform and DeviceIdiom: the maker, model and
// version of this machine's OS, and the platform and idiom that the Xamarin.Forms platform reports.
using System;
using System.IO;
using Microsoft.Win32;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Reports the maker and model from the registry's BIOS key on Windows or from
    /// /sys/class/dmi/id elsewhere, and the Xamarin.Forms platform and idiom, with an unsupported
    /// idiom reported as Unknown.
    /// </summary>
    public static class DeviceInfo
    {
        public static string Manufacturer => ReadSystemInfo("SystemManufacturer", "sys_vendor");

        public static string Model => ReadSystemInfo("SystemProductName", "product_name");

        public static string VersionString => Environment.OSVersion.Version.ToString();

        public static DevicePlatform Platform => new DevicePlatform(Device.RuntimePlatform);

        public static DeviceIdiom Idiom => new DeviceIdiom(Device.Idiom == TargetIdiom.Unsupported ? "Unknown" : Device.Idiom.ToString());

        /// <summary>
        /// Windows keeps the maker and model in the BIOS key of the registry, Linux in /sys.
        /// </summary>
        private static string ReadSystemInfo(string biosValue, string dmiFile)
        {
            if (OperatingSystem.IsWindows())
                return Registry.GetValue(@"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS", biosValue, "") as string;
            var path = Path.Combine("/sys/class/dmi/id", dmiFile);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : "";
        }
    }

    public readonly struct DevicePlatform
    {
        private readonly string _name;

        public DevicePlatform(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Only Android and UWP are offered here, while Xamarin.Essentials also defines iOS, macOS
        /// and other platforms.
        /// </summary>
        public static DevicePlatform Android { get; } = new DevicePlatform(Device.Android);
        public static DevicePlatform UWP { get; } = new DevicePlatform(Device.UWP);

        public override bool Equals(object obj) => obj is DevicePlatform other && other._name == _name;
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
        public override string ToString() => _name ?? "";

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left._name == right._name;
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => left._name != right._name;
    }

    public readonly struct DeviceIdiom
    {
        private readonly string _name;

        public DeviceIdiom(string name)
        {
            _name = name;
        }

        public override string ToString() => _name ?? "";
    }
}
