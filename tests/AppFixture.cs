/*
 * Gives the app tests one shared StreamHost server and a way to start the app on the phone host.
 * ServerFixture starts the server, points http_proxy at it, and exposes the server's settings and
 * the file of received forms. xUnit builds this fixture once for every test class in the "app"
 * collection. Test parallelisation is off for the whole assembly, because Console output, the
 * default web proxy and the app's statics are process-wide. AppTest swaps Console output for a
 * fresh StringWriter before each phone starts, so a test reads only its own phone's lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuaveRen.Tests
{
    // The server stand-in on a free loopback port, reached through the proxy setting.
    public sealed class ServerFixture : IDisposable
    {
        readonly WebApplication server;
        public string FormsFile { get; } = Path.GetTempFileName();

        public ServerFixture()
        {
            // Port 0 lets the OS pick a free port. FormsFile reaches the server's configuration as
            // a command-line key, so /arktvapp.php appends each form to this temporary file.
            server = StreamHost.Server.Build(new[] { "--urls", "http://127.0.0.1:0", "--FormsFile", FormsFile });
            server.StartAsync().GetAwaiter().GetResult();
            // After StartAsync, Urls holds the address actually bound, port included.
            Environment.SetEnvironmentVariable("http_proxy", server.Urls.First());
        }

        public string this[string key]
        {
            get => server.Configuration[key];
            // The handlers read these settings on every request, so a test can change an answer
            // without restarting the server.
            set => server.Configuration[key] = value;
        }

        public string[] Forms() => File.ReadAllLines(FormsFile);

        public void Dispose()
        {
            server.StopAsync().GetAwaiter().GetResult();
            File.Delete(FormsFile);
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<ServerFixture>
    {
    }

    [Collection("app")]
    public abstract class AppTest
    {
        protected readonly ServerFixture Server;
        protected StringWriter Output;

        protected AppTest(ServerFixture server)
        {
            Server = server;
        }

        protected PhoneDevice Start(string platform = "Android", bool offline = false)
        {
            Output = new StringWriter();
            // Output is redirected before Start, so the alerts and prints raised while the app
            // starts up are captured too.
            Console.SetOut(Output);
            return PhoneDevice.Start(platform, offline);
        }

        // Runs with the proxy setting pointed at a closed port, so the server can't be reached.
        protected static T WhileUnreachable<T>(Func<T> run)
        {
            var proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            try
            {
                return run();
            }
            finally
            {
                // Restored even when run throws, so later tests reach the server again.
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        protected static void Fill(PhoneDevice phone, string form, params (string Name, string Text)[] fields)
        {
            // Each field becomes one "type Form/name text" command. Run splits a command into at
            // most three parts, so text with spaces, such as "+256 700000003", arrives whole.
            foreach (var field in fields)
                phone.Run($"type {form}/{field.Name} {field.Text}");
        }
    }
}
