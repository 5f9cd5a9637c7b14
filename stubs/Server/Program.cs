// Stand-in for the app's back-ends: the program's entry. Runs the local server on the addresses
// given with --urls (e.g. dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080)
// and an optional --data <folder> holding the seed files (default: data/ beside the program).

namespace Solrivik.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = ServerHost.Build(args, null);
            app.Run();
        }
    }
}
