using System;
using System.IO;
using Newtonsoft.Json;

namespace Veltator.Prisanix.ClientV2
{
    /// <summary>
    /// The addresses and support contacts from clientsettings.json, which ships beside the
    /// application. The environment variable PRISANIX_API_BASE_ADDRESS overrides the server address.
    /// </summary>
    public class AppConfiguration : IAppConfiguration
    {
        public string ApiBaseAddress { get; set; }
        public string AdminLoginBaseUrl { get; set; }
        public string FiskalnaSupportPhone { get; set; }
        public string FiskalnaSupportWhatsApp { get; set; }
        public string FiskalnaSupportEmail { get; set; }

        public static AppConfiguration Load()
        {
            var configuration = JsonConvert.DeserializeObject<AppConfiguration>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "clientsettings.json")));
            configuration.ApiBaseAddress = Environment.GetEnvironmentVariable("PRISANIX_API_BASE_ADDRESS") ?? configuration.ApiBaseAddress;
            return configuration;
        }
    }
}
