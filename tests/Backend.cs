using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Cytanix.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace Cytanix.Tests
{
    // The local server, in-process on 127.0.0.1 with a free port; the app's settings point at it.
    public sealed class Backend : IDisposable
    {
        private readonly WebApplication app;

        public Backend()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var url = $"http://127.0.0.1:{port}";
            app = ServerApp.Create(url);
            app.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("API_BASE_URL", url + "/api/");
            Environment.SetEnvironmentVariable("UPLOAD_BASE_URL", url + "/api/");
            Store = app.Services.GetRequiredService<Store>();
        }

        public Store Store { get; }

        // Off the app's main thread, whose queue runs only while a command runs.
        public void Dispose() => Task.Run(() => app.StopAsync()).GetAwaiter().GetResult();
    }
}
