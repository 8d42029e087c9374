using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Stubs.Servers;

namespace Components.Prinoria.Tests;

/// <summary>Starts stubs/Servers in-process on a free loopback port.</summary>
public sealed class StubServerFixture : IAsyncLifetime
{
    private WebApplication _app;
    public string BaseUrl { get; private set; }

    public async Task InitializeAsync()
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        _app = builder.Build();
        StubServer.Map(_app, Path.Combine(AppContext.BaseDirectory, "data"));
        await _app.StartAsync();
        BaseUrl = _app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
    }

    public async Task DisposeAsync() => await _app.DisposeAsync();
}

/// <summary>Renders that wait on a server or a timer get the time a loaded machine needs.</summary>
internal static class WaitTimeout
{
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Set() => BunitContext.DefaultWaitTimeout = TimeSpan.FromSeconds(10);
}
