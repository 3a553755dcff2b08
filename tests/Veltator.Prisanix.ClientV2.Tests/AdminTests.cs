using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using PosServer;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The mini-admin (jobs 43-46, 48) from the terminal of TerminalTestBase, whose default user
    /// Ana is the company's administrator.
    /// </summary>
    public class AdminTests : TerminalTestBase
    {
        private Db ServerDb => _server.Services.GetRequiredService<Db>();

        private void OpenAdmin(string section)
        {
            _driver.Tap("hamburger");
            _driver.Tap("Administracija");
            _driver.Tap(section);
        }

        [Fact]
        public void The_admin_menu_opens_from_the_quick_menu_goes_back_to_the_terminal_and_has_no_certificates_for_a_demo_company()
        {
            _driver.Tap("hamburger");
            _driver.Tap("Administracija");
            var screen = _driver.Show();
            Assert.Contains("- \"Artikli\"", screen);
            Assert.Contains("- \"FINA certifikati\"", screen);
            Assert.Contains("- \"Web administracija\"", screen);
            _driver.Tap("Povratak na blagajnu");
            Assert.Contains("Page TerminalPage", _driver.Show());

            lock (ServerDb)
            {
                var company = ServerDb.Table<ServerCompany>().ToList().Last();
                company.IsDemo = true;
                ServerDb.Update(company);
            }
            Sync();
            _driver.Tap("Administracija");
            screen = _driver.Show();
            Assert.Contains("- \"Pretplate\"", screen);
            Assert.DoesNotContain("FINA certifikati", screen);
        }
    }
}
