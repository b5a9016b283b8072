// Stand-in for the game's web configurator server, which can't be had here: answers the game's
// configuration for an app id and serves the ad files, both from a data folder (the setting
// "data", by default the data/ folder shipped beside it). Run it on loopback with
// --urls http://127.0.0.1:PORT; the game reaches it through the proxy setting.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace WebConfiguratorServer
{
    public static class Server
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            WebApplication app = builder.Build();
            string data = Path.GetFullPath(app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data"));
            string ads = Path.Combine(data, "ads_480x320") + Path.DirectorySeparatorChar;

            app.MapGet("/apps/webconfigurator/android/api_v3.php", (string app, int v) =>
            {
                string file = Path.Combine(data, app + ".json");
                return app.IndexOfAny(new[] { '/', '\\' }) < 0 && !app.StartsWith(".") && File.Exists(file)
                    ? Results.File(file, "application/json")
                    : Results.NotFound();
            });

            app.MapGet("/apps/webconfigurator/ads_480x320/{name}", (string name) =>
            {
                string file = Path.GetFullPath(Path.Combine(ads, name));
                if (!file.StartsWith(ads, StringComparison.Ordinal) || !File.Exists(file)) return Results.NotFound();
                string type = file.EndsWith(".jpg") ? "image/jpeg" : file.EndsWith(".mp4") ? "video/mp4" : "application/octet-stream";
                return Results.File(file, type);
            });
            return app;
        }
    }
}
