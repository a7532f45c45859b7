using System.Net;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;

namespace RealtimeChat.Tests
{
    /// <summary>
    /// The app's own host on Kestrel at a free loopback port, so that SignalR clients, the chat
    /// page's among them, reach its hub over the network.
    /// </summary>
    public sealed class LoopbackApp : IDisposable
    {
        private readonly WebApplicationFactory<Program> factory = new();

        public LoopbackApp()
        {
            factory.UseKestrel(options => options.Listen(IPAddress.Loopback, 0));
            factory.StartServer();
            Url = factory.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.Single() + "/";
        }

        public string Url { get; }

        public async Task<HubConnection> ConnectAsync()
        {
            var connection = new HubConnectionBuilder().WithUrl(Url + "chatHub").Build();
            await connection.StartAsync();
            return connection;
        }

        public void Dispose() => factory.Dispose();
    }

    /// <summary>
    /// bunit's own navigation manager has the fixed base http://localhost/. The chat page builds
    /// its hub URL from the base, so this one starts at the app's loopback address.
    /// </summary>
    public sealed class LoopbackNavigationManager : NavigationManager
    {
        public LoopbackNavigationManager(string baseUri) => Initialize(baseUri, baseUri);

        protected override void NavigateToCore(string uri, NavigationOptions options) => Uri = ToAbsoluteUri(uri).ToString();
    }
}
