/*
 * Runs PosClient against a PosServer started in-process on loopback port 0, so the system picks a
 * free port and the client reads the address back from the server's Urls. Each test gets its own
 * temporary folder holding the server's data and a client database with a Registration table. The
 * main test walks the life of a registration in the order the server enforces. It gets the
 * lookups, registers with a certificate under a wrong and then the right password, and confirms
 * the company through the link the server prints to the console. It then logs in, binds the
 * terminal to this device, and finally fetches a session from the stored registration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Veltator.Prisanix.ClientV2.Api;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Models.Database;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The client's PosClient against the server stand-in, started in-process on a free loopback
    /// port with its data in a new folder.
    /// </summary>
    public class PosServerTests : IAsyncLifetime
    {
        /// <summary>
        /// A GUID in "N" form gives each test class instance a folder no other run shares.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "posserver-" + Guid.NewGuid().ToString("N"));
        private WebApplication _server;
        private DatabaseConfig _database;
        private PosClient _client;

        public Task InitializeAsync()
        {
            _server = PosServer.Program.Start("http://127.0.0.1:0", Path.Combine(_dir, "server"));
            _database = new DatabaseConfig { AppDataLocation = _dir, DatabaseName = "client.db" };
            // The test later inserts the bound registration into this table before calling
            // FetchSessionID(true).
            _database.ConnectionWithLock.CreateTable<Registration>();
            _client = new PosClient(new AppConfiguration { ApiBaseAddress = _server.Urls.First() }, _database);
            return Task.CompletedTask;
        }

        public async Task DisposeAsync()
        {
            await _server.DisposeAsync();
            _database.ConnectionWithLock.Close();
        }

        /// <summary>
        /// Copies the ids and key the server returned into a Registration row. .Value throws if the
        /// server left any id null.
        /// </summary>
        private static Registration Stored(RegisterClientData data) => new Registration { CompanyID = data.CompanyID.Value, LocationID = data.LocationID.Value, TerminalID = data.TerminalID.Value, RegistrationKey = data.RegistrationKey };

        [Fact]
        public async Task RegisterConfirmLogInBindTerminalAndOpenSession()
        {
            var lookups = await _client.GetRegistrationLookupsAndInfoAsync();
            Assert.Contains(lookups.ReferralOrigins, l => l.Name == "Preporuka poznanika");
            // The terms' FileSize must equal the length of the PDF bytes sent with it.
            Assert.Equal(lookups.TermsAndConditionsInfo.FileSize, lookups.TermsAndConditionsInfo.DocumentPDF.Length);
            Assert.False(await _client.IsCompanyAlreadyRegisteredAsync("69696969694"));

            var key = RSA.Create(2048);
            // Self-signed and valid from a day ago for two years, so it is already valid when the
            // server checks it.
            var certificate = new CertificateRequest("CN=Tvrtka d.o.o.", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(2));
            var data = new RegistrationAndSetupData
            {
                Company = new CompanyRegistrationData { Name = "Tvrtka d.o.o.", OIB = "69696969694", Address = "Vukovarska 5", City = "Split", ZipCode = "21000", IsTaxPayer = true, IsFiscal = true },
                Administrator = new UserRegistrationData { Name = "Ana Anić", Email = "ana@tvrtka.hr", Password = "tajna123", PosPin = "1111" },
                Location = new LocationRegistrationData { Name = "Dućan", Code = "1", StreetName = "Vukovarska", StreetNumber = "5", ZipCode = "21000", City = "Split", BusinessType = 2 },
                Terminal = new TerminalRegistrationData { Name = "Blagajna 1", Code = 1, SubscriptionValidFrom = new DateTimeOffset(2026, 12, 14, 23, 30, 0, TimeSpan.Zero), SubscriptionDurationMonths = 12, NextInvoiceNumber = 1 },
                Users = new List<UserRegistrationData> { new UserRegistrationData { Name = "Ivo Ivić", PosPin = "2222", Password = "$pos-only$", AllowedLocationCodes = new List<string> { "1" } } },
                Certificate = new CertificateRegistrationData { FileName = "tvrtka.p12", Base64File = Convert.ToBase64String(certificate.Export(X509ContentType.Pkcs12, "krivo")), Password = "certifikat" },
                ClientType = RegistrationAndSetupDataClientType.WindowsXamarinClientV2
            };
            // The first export's password differs from data.Certificate.Password, so the server
            // refuses the registration. The next line exports again under the matching password.
            Assert.NotNull((await _client.RegistrationAndSetupAsync(data)).Error);
            data.Certificate.Base64File = Convert.ToBase64String(certificate.Export(X509ContentType.Pkcs12, "certifikat"));
            var registered = await _client.RegistrationAndSetupAsync(data);
            Assert.Null(registered.Error);
            Assert.Equal("ana@tvrtka.hr", registered.Username);
            // 23:30 UTC is the next Croatian day.
            Assert.Contains("(15.12.2026. - 14.12.2027.)", registered.SubscriptionInfo);
            // Registering the same data a second time is refused once the company exists, and the
            // OIB check now reports it as registered.
            Assert.NotNull((await _client.RegistrationAndSetupAsync(data)).Error);
            Assert.True(await _client.IsCompanyAlreadyRegisteredAsync("69696969694"));

            // Unconfirmed: the device's registration opens no session yet.
            var registration = new Registration { CompanyID = registered.CompanyID.Value, LocationID = registered.LocationID.Value, TerminalID = registered.TerminalID.Value, RegistrationKey = registered.RegistrationKey };
            // Before confirmation the registration key opens no session: FetchSessionID throws
            // ApiException with 401.
            Assert.False(await _client.IsCompanyRegistrationConfirmedAsync(registration.CompanyID));
            Assert.Equal(401, (await Assert.ThrowsAsync<ApiException>(() => _client.FetchSessionID(registration))).StatusCode);
            // Console output is captured only around the e-mail call to get the confirmation link
            // the server prints, then restored.
            var console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            await _client.SendConfirmationEmailsAsync(registration.CompanyID);
            Console.SetOut(console);
            using (var http = new HttpClient())
                await http.GetStringAsync(Regex.Match(printed.ToString(), @"http://\S+/confirm/\w+").Value);
            Assert.True(await _client.IsCompanyRegistrationConfirmedAsync(registration.CompanyID));

            // A wrong password comes back as an Error on the result, not as an exception.
            Assert.NotNull((await _client.LoginExtendedAsync("69696969694", "ana@tvrtka.hr", "kriva", "1.0", "test")).Error);
            var login = await _client.LoginExtendedAsync("69696969694", "ana@tvrtka.hr", "tajna123", "1.0", "test");
            Assert.Equal(registered.UserID, login.UserID);
            // The login's session id is what authorizes the location, terminal and binding calls
            // that follow.
            _client.SetSessionID(login.SessionID);
            var location = Assert.Single(await _client.GetLocationsAsync());
            var terminal = Assert.Single(await _client.GetTerminalsAsync(location.ID.Value));
            // Binding the existing terminal gives this device a new registration for the same
            // terminal id.
            var bound = await _client.RegisterExistingTerminalAsync(location.ID.Value, terminal.ID.Value, (int)ClientType.WindowsXamarinClientV2, "test");
            Assert.Equal(registration.TerminalID, bound.TerminalID);

            // The terminal now belongs to this device: the first registration's key is void.
            Assert.Equal(401, (await Assert.ThrowsAsync<ApiException>(() => _client.FetchSessionID(registration))).StatusCode);
            // Only the bound registration is stored locally; FetchSessionID(true) then opens a
            // session and sets CompanyID from it.
            _database.ConnectionWithLock.Insert(Stored(bound));
            Assert.NotNull(await _client.FetchSessionID(true));
            Assert.Equal(registration.CompanyID, _client.CompanyID);
            Assert.Equal("Dućan", Assert.Single(await _client.GetLocationsAsync()).Name);
        }

        [Fact]
        public async Task UnknownSessionIsRefused()
        {
            // A session id the server never issued is refused with 401 on any call.
            _client.SetSessionID("nepoznata");
            Assert.Equal(401, (await Assert.ThrowsAsync<ApiException>(() => _client.GetLocationsAsync())).StatusCode);
        }
    }
}
