using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using QuavizaServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalsaBex.Tests
{
    /// <summary>
    /// The server stand-in, in this test process on one free loopback port. The addresses are set
    /// when the test assembly loads, before the library or the app reads them; tests call Restart()
    /// first to get the seed data afresh.
    /// </summary>
    public static class TestServer
    {
        public static int Port { get; private set; }
        public static string Url => $"http://127.0.0.1:{Port}/";
        public static string InstallDir { get; private set; }
        static WebApplication _app;

        [ModuleInitializer]
        internal static void Init()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Environment.SetEnvironmentVariable("QUAVIZA_API_URL", Url + "v1/");
            Environment.SetEnvironmentVariable("QUAVIZA_REPORT_URL", Url + "Admin/Account/ReportLogin");
            Environment.SetEnvironmentVariable("QUAVIZA_UPDATE_URL", Url + "install/");
            InstallDir = Directory.CreateTempSubdirectory("quaviza-install-").FullName;
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { Stop(); Directory.Delete(InstallDir, true); };
        }

        /// <summary>The running server's data (null while stopped); lock it while reading.</summary>
        public static Store Store => _app?.Services.GetRequiredService<Store>();

        /// <summary>Stops the server if it runs and starts it reseeded on the same port.</summary>
        public static void Restart()
        {
            Stop();
            _app = Server.Start(Url, null, InstallDir);
        }

        /// <summary>Stops the server, so calls find nothing listening.</summary>
        public static void Stop()
        {
            if (_app == null) return;
            _app.StopAsync().GetAwaiter().GetResult();
            _app.DisposeAsync().AsTask().GetAwaiter().GetResult();
            _app = null;
        }
    }
}
