// Stand-in for the outside servers (CMS headless API, sale system REST API, contact centre backend).
// Each area's endpoints stand in a file of their own and are mapped by StubServer.Map.
namespace Stubs.Servers;

public static partial class StubServer
{
    public static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (builder.Configuration["urls"] == null && Environment.GetEnvironmentVariable("ASPNETCORE_URLS") == null)
            builder.WebHost.UseUrls("http://127.0.0.1:5081", "https://localhost:5443");
        var app = builder.Build();
        Map(app, Path.Combine(AppContext.BaseDirectory, "data"));
        app.Run();
    }

    /// <summary>Maps every endpoint; tests call it on a WebApplication of their own.</summary>
    public static void Map(WebApplication app, string dataDir)
    {
        app.MapGet("/health", () => "ok");
        MapForms(app, dataDir);
        MapSale(app, dataDir);
        MapContact(app, dataDir);
        MapCms(app, dataDir);
    }

    static partial void MapForms(WebApplication app, string dataDir);
    static partial void MapSale(WebApplication app, string dataDir);
    static partial void MapContact(WebApplication app, string dataDir);
    static partial void MapCms(WebApplication app, string dataDir);
}
