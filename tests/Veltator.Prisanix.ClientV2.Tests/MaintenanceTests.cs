/*
 * Tests the terminal's maintenance functions: notifications, the info dialog, the advanced
 * options, the debug dialog, suspend and resume, an unhandled error and a Store update. Each test
 * works on the running terminal and on the server's database, and reads the server's database
 * under a lock on it. Sync brings the server's changes to the client. One test instead runs the
 * host as a separate process, talking to it through standard input and output, because deleting
 * local data ends the program.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PosServer;
using Prism.Events;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.DataAccess;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.Sync;
using Xamarin.Forms;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// Notifications, the info dialog, the advanced options (Ctrl+F12), the debug dialog (Ctrl+F1,
    /// Ctrl+F2), suspending, resuming, an unhandled error and a Store update, from the terminal;
    /// the server also holds an urgent notification.
    /// </summary>
    public class MaintenanceTests : TerminalTestBase
    {
        protected override void Seed(Db db, int companyID, int unitID)
        {
            // The urgent notification has a fixed ID, so the tests can find and change it on the
            // server.
            db.Add(new Notification { ID = 2, Message = "Servis u 22 h", IsActive = true, NotificationTypeID = NotificationType.UrgentNotification, CreatedOn = DateTimeOffset.Now });
        }

        [Fact]
        public void A_notification_marked_read_leaves_the_badge_and_an_urgent_one_ended_on_the_server_leaves_the_banner()
        {
            var screen = _driver.Show();
            Assert.Contains("Servis u 22 h", screen);
            // The badge shows two notifications before any is read.
            Assert.Contains("- \"2 | Obavijesti\"", screen);

            _driver.Tap("Obavijesti");
            Assert.Contains("Label \"OBAVIJESTI\"", _driver.Show());
            _driver.Tap("Označi kao pročitano");
            Assert.Single(Local.Table<Notification>().Where(n => n.IsRead).ToList());
            // After one is marked read, only one button to mark as read is left.
            Assert.Single(_driver.Show().Split('\n'), line => line.Contains("Button \"Označi kao pročitano\""));
            _driver.Key("Escape");
            Assert.DoesNotContain("OBAVIJESTI", _driver.Show());
            // The badge drops from 2 to 1.
            Assert.Contains("- \"1 | Obavijesti\"", _driver.Show());
            _driver.Key("Ctrl+F2");
            // After Ctrl+F2 restarts, the urgent banner is still shown.
            Assert.Contains("Servis u 22 h", _driver.Show());

            var db = (Db)_server.Services.GetService(typeof(Db));
            lock (db)
            {
                var urgent = db.Find<Notification>(2);
                urgent.IsActive = false;
                db.Update(urgent);
            }
            // After the notification is deactivated on the server, a sync removes the banner.
            Sync();
            Assert.DoesNotContain("Servis u 22 h", _driver.Show());
        }

        [Fact]
        public void Info_shows_the_version_and_the_support_contacts()
        {
            _driver.Tap("Info");
            var screen = _driver.Show();
            Assert.Contains($"Verzija aplikacije: {_driver.Resolve<IVersionService>().GetVersion()}", screen);
            Assert.Contains("Telefon: +385 1 000 0000", screen);
            Assert.Contains("E-mail: podrska@example.com", screen);
            _driver.Key("Escape");
            Assert.DoesNotContain("Verzija aplikacije", _driver.Show());
        }

        [Fact]
        public void The_next_invoice_number_set_in_the_advanced_options_is_logged_synced_and_given_to_the_next_invoice()
        {
            _driver.Key("Ctrl+F12");
            // The advanced options show the next invoice number, which is 1 at first.
            Assert.Contains("Entry \"1\"", _driver.Show());
            _driver.Type("Sljedeći broj računa", "42");
            _driver.Tap("Spremi");

            Assert.DoesNotContain("Dodatne postavke", _driver.Show());
            // Changing the number writes a client log entry that names the old and the new value.
            // The sync has already sent that entry.
            var log = Local.Table<ClientLog>().ToList().Single(l => l.Message.Contains("s vrijednosti 1 na 42"));
            Assert.True(log.IsSentToServer);
            // The invoice counter reads the new number from the same database.
            Assert.Equal(42, new InvoiceCounterHelper(_driver.Resolve<IDatabaseConfig>()).GetNextInvoiceNumber());
        }

        [Fact]
        public void Local_data_is_deleted_only_online_and_the_program_ends()
        {
            // The in-process terminal is disposed so that a separate host process can use the same
            // data folder.
            _driver.Dispose();
            var host = new ProcessStartInfo("dotnet", $"UwpHost.dll \"{_folder}\"") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory };
            using var process = Process.Start(host);
            var output = new StringBuilder();
            // Output arrives on another thread, so the buffer is locked both when it is written
            // and when it is read.
            process.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            void Send(params string[] lines) => lines.ToList().ForEach(process.StandardInput.WriteLine);
            string Screen() { lock (output) return output.ToString(); }

            // The first request to delete local data comes before any sync, so it fails with the
            // offline message. The debug dialog then starts a sync.
            Send("key Ctrl+F12", "tap Brisanje lokalnih podataka", "answer OK", "tap Spremi", "key Ctrl+F1", "tap Start Sync");
            // Online once the sync that the debug dialog started has ended.
            Assert.True(SpinWait.SpinUntil(() => { Send("show"); return process.WaitForExit(200) || Screen().Contains("SYNC: OK"); }, 30000));
            // The second request, made once online, deletes the data and ends the program.
            Send("key Escape", "key Ctrl+F12", "tap Brisanje lokalnih podataka", "answer OK");
            var exited = process.WaitForExit(30000);
            // Kills a process that has not ended, so it does not outlast the test. The assert
            // below then reports the output.
            if (!exited)
                process.Kill();

            Assert.True(exited, Screen());
            Assert.Equal(0, process.ExitCode);
            Assert.Contains("Lokalne podatke nije moguće obrisati bez aktivne internet veze!", Screen());
            Assert.Contains("Lokalni podaci su obrisani! Aplikacija će se ugasiti.", Screen());
            using var local = new SQLite.SQLiteConnection(Path.Combine(_folder, "Prisanix.db3"));
            // The registration is gone from the SQLite file.
            Assert.Empty(local.Table<Registration>().ToList());
        }

        [Fact]
        public void The_debug_dialog_syncs_clears_the_data_and_restarts_and_Ctrl_F2_restarts()
        {
            _driver.Key("Ctrl+F1");
            _driver.Tap("Start Sync");
            // The sync runs on while the dialog shows its log.
            Assert.True(SpinWait.SpinUntil(() => _driver.Show().Contains("SYNC: OK"), 10000));
            _driver.Tap("Clear data");
            _driver.Answer("OK");
            _driver.Tap("Restart application");
            // After clearing the data and restarting, the app opens on the Welcome page.
            Assert.StartsWith("Page WelcomeScreenPage", _driver.Show());

            var app = _driver.OnUi(() => Application.Current);
            _driver.Key("Ctrl+F2");
            // Ctrl+F2 creates a new Application instance.
            Assert.NotSame(app, _driver.OnUi(() => Application.Current));
            Assert.StartsWith("Page WelcomeScreenPage", _driver.Show());
        }

        [Fact]
        public async Task Suspending_cancels_the_running_sync_until_the_app_resumes_and_an_unhandled_error_is_logged_shown_and_ends_the_app()
        {
            var db = (Db)_server.Services.GetService(typeof(Db));
            lock (db)
                db.Add(new Notification { ID = 3, Message = "Novi cjenik", IsActive = true, CreatedOn = DateTimeOffset.Now });
            // Starts a sync on the UI thread and keeps the task without awaiting it, so it is
            // still running when the app is suspended.
            var sync = _driver.OnUi(() => _driver.Resolve<ISynchronization>().Sync());
            _driver.Suspend();
            // Suspending cancels the sync with a SyncException, and notification 3 is not stored.
            await Assert.ThrowsAsync<SyncException>(() => sync);
            Assert.DoesNotContain(Local.Table<Notification>().ToList(), n => n.ID == 3);
            _driver.Resume();
            // After resume, a new sync brings notification 3.
            Sync();
            Assert.Contains(Local.Table<Notification>().ToList(), n => n.ID == 3);

            // Throws from code posted to the main thread, so the error is unhandled.
            _driver.OnUi(() => { Xamarin.Forms.Device.BeginInvokeOnMainThread(() => throw new InvalidOperationException("Kvar")); return true; });
            Assert.Contains("Alert \"Neočekivana greška :(\"", _driver.Show());
            Assert.Contains(Local.Table<ClientLog>().ToList(), l => l.Message.Contains("Kvar"));
            _driver.Answer("OK");
            // Answering the error alert ends the app.
            Assert.True(_driver.Exited);
            Assert.Equal("Kvar", _driver.Errors.Single().Message);
            // Emptied after checking, since this error is the one the test causes.
            _driver.Errors.Clear();
        }

        [Fact]
        public void A_mandatory_Store_update_is_confirmed_by_the_user_and_restarts_the_app_once_installed()
        {
            var confirmed = false;
            var events = _driver.Resolve<IEventAggregator>();
            var manager = _driver.Resolve<IApplicationManager>();
            events.GetEvent<ApplicationUpdateConfirmedEvent>().Subscribe(() => confirmed = true);
            // The mandatory flag is set before the event is published, so the prompt asks for the
            // mandatory update.
            _driver.OnUi(() => manager.ApplicationMandatoryUpdateAvailable = true);
            _driver.OnUi(() => { events.GetEvent<ApplicationUpdateAvailableEvent>().Publish(); return true; });
            Assert.Contains("Dostupna je obavezna nadogradnja aplikacije.", _driver.Show());
            _driver.Answer("Da");
            Assert.True(confirmed);

            var app = _driver.OnUi(() => Application.Current);
            // With a restart required, the update-completed event leads to a new Application once
            // it is dismissed, and the app opens on the terminal page.
            _driver.OnUi(() => manager.ApplicationRestartRequired = true);
            _driver.OnUi(() => { events.GetEvent<ApplicationUpdateCompletedEvent>().Publish(); return true; });
            _driver.Answer("U redu");
            Assert.NotSame(app, _driver.OnUi(() => Application.Current));
            Assert.StartsWith("Page TerminalPage", _driver.Show());
        }
    }
}
