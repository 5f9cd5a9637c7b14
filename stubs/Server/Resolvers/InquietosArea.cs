// Stand-in for the app's back-ends: the Inquietos contents of the INET site (012 InquietosService), the calls on
// /inetgeco/1/graphql with header siteId "inet" that ask for them. The site inet is also asked for other things
// (AccountArea: onboarding, legal contents...), so only the Inquietos calls are taken, told apart by what they ask:
// contents of an Inquietos structure (inquietos.structureId 32301), the content, comments, answers, likes and
// reports of an Inquietos content or comment. Every other call goes on to what was registered before (see Chain below).
// Inquietos calls are answered by SectionContentsArea's content resolvers (same store format): the seeds
// data/inquietos-contents.json and -comments.json join SectionContentsArea's collections at start with siteId "inet", and
// while an Inquietos call runs the site inet is one of SectionContentsArea.Sites (the server runs one request at a time).
// Content field paths (006 Model/InquietosDetailItem.cs): title, name, workplace, principalImage, headline,
// description, video, gallery, interview [{question, answer}].

using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed class InquietosArea : IArea
    {
        const string Site = "inet";

        public void Resolvers(Schema schema)
        {
            Query(schema, "contents", (call, store) => Contents(store).Any(c => Json.Same(c["structureId"], (call.Arg("searchTerms") as JObject)?["structureId"])));
            Query(schema, "content", (call, store) => IsContent(store, call.Str("id")));
            Query(schema, "comments", (call, store) => IsContent(store, call.Str("contentId")));
            Query(schema, "answers", (call, store) => IsComment(store, call.Str("parentId")));
            Mutation(schema, "comment", (call, store) => IsContent(store, Json.Str(call.Arg("comment")?["contentId"])));
            Mutation(schema, "answer", (call, store) => IsComment(store, Json.Str(call.Arg("answer")?["parentId"])));
            Mutation(schema, "deleteComment", (call, store) => IsComment(store, call.Str("id")));
            Mutation(schema, "deleteAnswer", (call, store) => IsComment(store, call.Str("id")));
            Mutation(schema, "like", (call, store) => IsContent(store, Json.Str(call.Arg("like")?["contentId"])) || IsComment(store, Json.Str(call.Arg("like")?["targetEntityId"])));
            Mutation(schema, "reportComment", (call, store) => IsComment(store, Json.Str(call.Arg("report")?["entityId"])));
            Mutation(schema, "createCommentReport", (call, store) => IsComment(store, Json.Str((call.Arg("input") ?? call.Arg("report"))?["entityId"])));
        }

        public void Endpoints(IEndpointRouteBuilder app)
        {
            var store = app.ServiceProvider.GetRequiredService<Store>();
            foreach (var (mine, theirs) in new[] { ("inquietos-contents", SectionContentsArea.Contents), ("inquietos-comments", SectionContentsArea.Comments) })
            {
                foreach (var item in store.Collection(mine).OfType<JObject>().ToList())
                {
                    var copy = (JObject)item.DeepClone();
                    copy["siteId"] = Site;
                    store.Collection(theirs).Add(copy);
                }
            }
        }

        static IEnumerable<JObject> Contents(Store store) => Own(store, SectionContentsArea.Contents);

        static IEnumerable<JObject> Own(Store store, string collection) =>
            store.Collection(collection).OfType<JObject>().Where(o => Json.Str(o["siteId"]) == Site);

        static bool IsContent(Store store, string id) => id != null && Contents(store).Any(c => Json.Str(c["id"]) == id);

        static bool IsComment(Store store, string id) => id != null && Own(store, SectionContentsArea.Comments).Any(c => Json.Str(c["id"]) == id);

        static void Query(Schema schema, string name, Func<Call, Store, bool> mine) => Chain(schema, schema.Queries, name, mine, schema.Query);

        static void Mutation(Schema schema, string name, Func<Call, Store, bool> mine) => Chain(schema, schema.Mutations, name, mine, schema.Mutation);

        // An Inquietos call of site inet goes to the field's whole chain (SectionContentsArea answers it with inet among its
        // sites); any other call to the resolver registered before this one.
        static void Chain(Schema schema, Dictionary<string, Resolver> registered, string name, Func<Call, Store, bool> mine, Func<string, Resolver, Schema> register)
        {
            registered.TryGetValue(name, out var next);
            register(name, call =>
            {
                if (call.Caller.Http?.Request.Headers["siteId"].ToString() != Site || SectionContentsArea.Sites.Contains(Site) || !mine(call, call.Store))
                {
                    return next != null ? next(call) : call.Default();
                }
                SectionContentsArea.Sites.Add(Site);
                try
                {
                    return registered[name](call);
                }
                finally
                {
                    SectionContentsArea.Sites.Remove(Site);
                }
            });
        }
    }
}
