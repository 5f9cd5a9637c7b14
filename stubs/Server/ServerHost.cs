// Stand-in for the app's back-ends: builds and starts the local server. From the command line
// through Program; in-process from tests:
//
//     await using var server = await ServerHost.StartAsync();      // a free loopback port
//     var url = server.BaseUrl;                                    // e.g. http://127.0.0.1:41234
//     // GraphQL at url + GraphQLEndpoint.DefaultPath; server.Store holds the data (use Store.Locked).

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;

namespace Solrivik.Server
{
    public sealed class RunningServer : IAsyncDisposable, IDisposable
    {
        private readonly WebApplication app;

        internal RunningServer(WebApplication app, string baseUrl)
        {
            this.app = app;
            BaseUrl = baseUrl;
            Port = new Uri(baseUrl).Port;
        }

        /// <summary>The server's address without a trailing slash, e.g. http://127.0.0.1:41234.</summary>
        public string BaseUrl { get; }

        public int Port { get; }

        public string GraphQLUrl => BaseUrl + GraphQLEndpoint.DefaultPath;

        public Store Store => app.Services.GetRequiredService<Store>();

        public Tokens Tokens => app.Services.GetRequiredService<Tokens>();

        public async Task StopAsync()
        {
            await app.StopAsync();
            await app.DisposeAsync();
        }

        public ValueTask DisposeAsync() => new ValueTask(StopAsync());

        public void Dispose() => StopAsync().GetAwaiter().GetResult();
    }

    public static class ServerHost
    {
        /// <summary>The key of http.Items holding the host name a request was sent to ("/host/path"), if any.</summary>
        public const string VirtualHost = "VirtualHost";

        private static readonly System.Text.RegularExpressions.Regex HostSegment =
            new System.Text.RegularExpressions.Regex(@"^/(?<host>[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)+)(?<rest>/.*)$");

        /// <summary>The seed files shipped beside the program (data/).</summary>
        public static string DefaultDataFolder => Path.Combine(Path.GetDirectoryName(typeof(ServerHost).Assembly.Location) ?? AppContext.BaseDirectory, "data");

        /// <summary>Starts the server on 127.0.0.1 (port 0: a free one) with a fresh store from the seed folder.</summary>
        public static async Task<RunningServer> StartAsync(int port = 0, string dataFolder = null)
        {
            var app = Build(Array.Empty<string>(), dataFolder, quiet: true);
            app.Urls.Clear();
            app.Urls.Add($"http://127.0.0.1:{port}");
            await app.StartAsync();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new RunningServer(app, address.TrimEnd('/'));
        }

        /// <summary>The server, not started. args may hold --urls and --data &lt;folder&gt;.</summary>
        public static WebApplication Build(string[] args, string dataFolder, bool quiet = false)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory
            });
            if (quiet)
            {
                builder.Logging.SetMinimumLevel(LogLevel.Warning);
            }
            else
            {
                builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            }
            var areas = Areas.All();
            builder.Services.AddSingleton(new Store(dataFolder ?? builder.Configuration["data"] ?? DefaultDataFolder));
            builder.Services.AddSingleton(new Tokens());
            builder.Services.AddSingleton(Schema.FromAreas(areas));

            var app = builder.Build();
            // One machine serving many names: a request for host H comes as "/H/path" (see the phone's hosts
            // file). The name is kept in http.Items[VirtualHost] and the path goes on without it.
            app.Use(async (http, next) =>
            {
                var path = http.Request.Path.Value ?? "";
                var match = HostSegment.Match(path);
                if (match.Success)
                {
                    http.Items[VirtualHost] = match.Groups["host"].Value.ToLowerInvariant();
                    http.Request.PathBase = http.Request.PathBase.Add("/" + match.Groups["host"].Value);
                    http.Request.Path = match.Groups["rest"].Value;
                }
                await next(http);
            });
            app.UseRouting();
            app.Use(async (http, next) =>
            {
                var store = http.RequestServices.GetRequiredService<Store>();
                await store.Gate.WaitAsync(http.RequestAborted);
                try
                {
                    await next(http);
                }
                catch (UnauthorizedException e) when (!http.Response.HasStarted)
                {
                    http.Response.Clear();
                    http.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    http.Response.Headers.WWWAuthenticate = "Basic realm=\"solrivik\"";
                    await Rest.Json(Rest.Errors(e.Message), StatusCodes.Status401Unauthorized).ExecuteAsync(http);
                }
                finally
                {
                    store.Gate.Release();
                }
            });
            app.MapGraphQL(GraphQLEndpoint.DefaultPath);
            foreach (var area in areas)
            {
                area.Endpoints(app);
            }
            return app;
        }
    }
}
