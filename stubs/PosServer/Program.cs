// Stands in for the back-end server that the client's IPosClient talks to: an ASP.NET Core minimal
// API on loopback whose data lives in SQLite through sqlite-net. Each operation is a POST of one
// JSON object holding the method's named arguments to /api/{Operation}; the session travels in
// the X-Session-ID header.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace PosServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(args).WaitForShutdown();
        }

        /// <summary>
        /// Starts the server on the given address (port 0 takes a free one; app.Urls then holds
        /// the address it listens on) with its database in dataDir. Stop it with StopAsync or
        /// DisposeAsync.
        /// </summary>
        public static WebApplication Start(string url, string dataDir)
        {
            return Start(new[] { "--urls", url, "--PRISANIX_SERVER_DATA_DIR", dataDir });
        }

        /// <summary>
        /// The address and the data folder come from appsettings.json (DefaultUrls,
        /// PRISANIX_SERVER_DATA_DIR), overridden by the environment (ASPNETCORE_URLS,
        /// PRISANIX_SERVER_DATA_DIR) and the command line (--urls, --PRISANIX_SERVER_DATA_DIR).
        /// </summary>
        public static WebApplication Start(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls(builder.Configuration["DefaultUrls"]);
            builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
            var dataDir = Path.Combine(builder.Environment.ContentRootPath, builder.Configuration["PRISANIX_SERVER_DATA_DIR"]);
            Directory.CreateDirectory(dataDir);
            var db = new Db(Path.Combine(dataDir, "server.db"));
            builder.Services.AddSingleton(db);
            var app = builder.Build();
            var api = new Api(app, db);
            Registrations.Map(api);
            Sync.Map(api);
            Admin.Map(api);
            AdminCompany.Map(api);
            Invoices.Map(api);
            InvoiceLists.Map(api);
            StockReports.MapInventoryStatus(api);
            StockReports.MapInventoryStatusPaged(api);
            StockReports.MapPdfReport(api);
            Closures.Map(api);
            Reports.Map(api);
            app.Start();
            return app;
        }
    }

    /// <summary>
    /// The table of operations: Post("Operation", (Args a, Db db) => answer). Calls run one at a
    /// time on the database; the answer is written as JSON. A handler refuses a call by throwing
    /// Refused with the HTTP status.
    /// </summary>
    public class Api
    {
        public readonly WebApplication App;
        private readonly Db _db;

        public Api(WebApplication app, Db db)
        {
            App = app;
            _db = db;
        }

        public void Post<A>(string operation, Func<A, Db, object> handler)
        {
            App.MapPost("/api/" + operation, (A arguments, HttpContext http) =>
            {
                lock (_db)
                {
                    try
                    {
                        _db.Request = http.Request;
                        return Results.Json(handler(arguments, _db));
                    }
                    catch (Refused refused)
                    {
                        return Results.Text(refused.Message, statusCode: refused.Status);
                    }
                }
            });
        }
    }

    public class Refused : Exception
    {
        public readonly int Status;

        public Refused(int status, string message) : base(message)
        {
            Status = status;
        }
    }

    /// <summary>
    /// Arguments of an operation that takes none.
    /// </summary>
    public record None;
}
