// Stand-in for the app's back-ends: how an area of the back-ends plugs in. Each file under
// Resolvers/ (or Rest/) holds one class implementing IArea; the server finds them all at start,
// so adding an area means adding a file, with no list to edit. All files use the namespace
// Solrivik.Server (whatever their folder); area classes are named <Area>Area.
//
//     public sealed class NewsArea : IArea
//     {
//         public void Resolvers(Schema schema)
//         {
//             schema.Query("news", call => call.List(call.Store.Collection("news")));
//             schema.Mutation("likeNews", call => ...);
//         }
//         public void Endpoints(IEndpointRouteBuilder app)
//         {
//             app.MapGet("/api/news/{id}", (HttpContext http, string id) => Rest.Json(...));
//         }
//     }

using Microsoft.AspNetCore.Routing;

namespace Solrivik.Server
{
    public interface IArea
    {
        /// <summary>Registers the area's GraphQL resolvers.</summary>
        void Resolvers(Schema schema)
        {
        }

        /// <summary>Maps the area's plain HTTP (REST) endpoints.</summary>
        void Endpoints(IEndpointRouteBuilder app)
        {
        }
    }

    public static class Areas
    {
        /// <summary>One instance of every IArea class of this program, in name order.</summary>
        public static IReadOnlyList<IArea> All() =>
            typeof(IArea).Assembly.GetTypes()
                .Where(t => typeof(IArea).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(t => t.FullName, StringComparer.Ordinal)
                .Select(t => (IArea)Activator.CreateInstance(t))
                .ToList();
    }
}
