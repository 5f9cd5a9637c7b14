// Stand-in for the app's back-ends: the InStories site (013/014) of the GECO GraphQL back-end, the calls that
// carry the header siteId: instories on /inetgeco/1/graphql (other sites' calls go on to whatever answered
// them before, as BoostTheChangeArea does). Seeds in data/instories-*.json:
//   instories-users     other people {id, username, firstName, lastName, photoMediaId, isSiteActivated, private},
//                       and overlays of the sign-in users (users.json) by the same id (activation, channelIds)
//   instories-contents  posts {id, authorId, publishDate, defaultLanguage, body, mediaPath (media|gallery),
//                       mediaIds[], tagIds[], notifiedUserIds[], likes[userIds]}
//   instories-comments {id, contentId, authorId, value, createdAt, tagIds, notifiedUserIds}, instories-answers
//                       (same with parentId), instories-tags {id, name, followers[]}, instories-follows
//                       {id, userOriginId, userDestinationId, validated, createdAt}, instories-notifications
//                       {id, userId (to whom), type, targetEntityType, targetEntityId, read, createDate},
//                       instories-media {id, mimetype, width, height} (uploads come with data, see
//                       BoostTheChangeArea's multipart endpoint), instories-legal, document instories-pagetree.
// "@username" and "#tag" words of a text are its mentions (notifiedUsers, MENTION notifications) and tags (made
// when new). The header X-Impersonation-Id (one of the caller's channels) makes that channel the acting user.
// Export of the user's data: GET /inetgeco/1/instories/data (a zip holding a JSON file of the caller's posts, comments, follows).

using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed class InStoriesArea : IArea
    {
        public const string Site = "instories";
        const string UsersName = "instories-users";
        const string ContentsName = "instories-contents";
        const string CommentsName = "instories-comments";
        const string AnswersName = "instories-answers";
        const string TagsName = "instories-tags";
        const string FollowsName = "instories-follows";
        const string NotificationsName = "instories-notifications";
        const string ReportsName = "instories-reports";
        const string MediaName = "instories-media";
        const string LegalName = "instories-legal";
        const string MediaPath = "/inetgeco/1/media/instories/";
        static readonly string[] ForbiddenWords = { "idiot", "stupid" };

        public void Resolvers(Schema schema)
        {
            schema.Implements("ContentFieldText", "IContentField");
            schema.Implements("ContentFieldMedia", "IContentField");

            // People and follows.
            Query(schema, "me", call => UserView(call, Me(call), true));
            Query(schema, "user", call => UserView(call, FindUser(call.Store, call.Required("id")) ?? throw new GraphQLFault(404, "User not found"), true));
            Query(schema, "users", call => Paged(call, AllUsers(call.Store)
                .Where(u => Activated(u) && Id(u) != Id(Me(call)) && Text(u, call.Arg("searchTerms")?["terms"]))
                .Select(u => UserView(call, u, false))));
            Query(schema, "followers", call => Paged(call, Follows(call.Store)
                .Where(f => Json.Str(f["userDestinationId"]) == call.Required("userId") && Validated(f)).Select(f => FollowView(call, f))));
            Query(schema, "followed", call => Paged(call, Follows(call.Store)
                .Where(f => Json.Str(f["userOriginId"]) == call.Required("userId") && Validated(f)).Select(f => FollowView(call, f))));
            Query(schema, "friends", call => Paged(call, Follows(call.Store)
                .Where(f => Json.Str(f["userOriginId"]) == Id(Me(call)) && Validated(f))
                .Where(f => Text(FindUser(call.Store, Json.Str(f["userDestinationId"])), call.Arg("filter")))
                .Select(f => FollowView(call, f))));
            Query(schema, "follow", call => FollowView(call, call.Store.Find(FollowsName, call.Required("id")) ?? throw new GraphQLFault(404, "Follow not found")));
            Mutation(schema, "addFriend", call => AddFriend(call));
            Mutation(schema, "deleteFriend", call =>
            {
                var follow = FollowOf(call.Store, Id(Me(call)), call.Required("userId")) ?? throw new GraphQLFault(404, "Not following this user");
                var view = FollowView(call, follow);
                follow.Remove();
                return view;
            });
            Mutation(schema, "validateFriend", call =>
            {
                var follow = call.Store.Find(FollowsName, call.Required("followId")) ?? throw new GraphQLFault(404, "Follow not found");
                if (Json.Str(follow["userDestinationId"]) != Id(Me(call)))
                {
                    throw new GraphQLFault(403, "Only the followed user can validate");
                }
                follow["validated"] = true;
                Notify(call.Store, Json.Str(follow["userOriginId"]), "FOLLOW", "FOLLOW", Json.Str(follow["id"]));
                return FollowView(call, follow);
            });
            Mutation(schema, "changeSiteActivationFromUser", call =>
            {
                var me = Me(call);
                Overlay(call.Store, Id(me))["isSiteActivated"] = !Activated(me);
                return UserView(call, Me(call), true);
            });

            // Posts.
            Query(schema, "contents", call => Paged(call, Contents(call.Store, call.Arg("searchTerms") as JObject, Id(Me(call))).Select(c => ContentView(call, c))));
            Query(schema, "countContents", call => Contents(call.Store, call.Arg("searchTerms") as JObject).Count());
            Query(schema, "content", call => ContentView(call, call.Store.Find(ContentsName, call.Required("id")) ?? throw new GraphQLFault(404, "Content not found")));
            Mutation(schema, "content", call => Publish(call));
            Mutation(schema, "deleteContent", call =>
            {
                var content = call.Store.Find(ContentsName, call.Required("contentId"));
                if (content == null)
                {
                    return false;
                }
                Own(call, content);
                content.Remove();
                return true;
            });
            Mutation(schema, "like", call =>
            {
                var content = call.Store.Find(ContentsName, Json.Str(call.Arg("like")?["contentId"]) ?? throw new GraphQLFault("contentId is required.")) ?? throw new GraphQLFault(404, "Content not found");
                var likes = content["likes"] as JArray ?? (JArray)(content["likes"] = new JArray());
                var me = Id(Me(call));
                var mine = likes.FirstOrDefault(l => Json.Str(l) == me);
                if (mine != null)
                {
                    mine.Remove();
                }
                else
                {
                    likes.Add(me);
                    Notify(call.Store, Json.Str(content["authorId"]), "LIKE", "LIKE", Json.Str(content["id"]), me);
                }
                return new JObject { ["id"] = content["id"] + "-" + me, ["contentId"] = content["id"] };
            });
            Mutation(schema, "createContentReport", call =>
            {
                var input = call.Arg("input") as JObject ?? new JObject();
                var content = call.Store.Find(ContentsName, Json.Str(input["contentId"])) ?? throw new GraphQLFault(404, "Content not found");
                return Report(call, "CONTENT", Json.Str(content["id"]), Json.Str(input["text"]));
            });

            // Comments and answers.
            Query(schema, "comments", call => Page(Comments(call.Store, call.Required("contentId")).Select(c => CommentView(call, c)), call.Int("offset"), call.Int("count")));
            Query(schema, "answers", call => Page(Answers(call.Store, call.Required("parentId")).Select(a => AnswerView(call, a)), call.Int("offset"), call.Int("count")));
            Mutation(schema, "comment", call =>
            {
                var input = call.Arg("comment") as JObject ?? new JObject();
                var content = call.Store.Find(ContentsName, Json.Str(input["contentId"])) ?? throw new GraphQLFault(404, "Content not found");
                var comment = Write(call, CommentsName, "contentId", Json.Str(content["id"]), Json.Str(input["value"]));
                Notify(call.Store, Json.Str(content["authorId"]), "COMMENT", "COMMENT", Json.Str(comment["id"]), Id(Me(call)));
                return CommentView(call, comment);
            });
            Mutation(schema, "answer", call =>
            {
                var input = call.Arg("answer") as JObject ?? new JObject();
                var parent = call.Store.Find(CommentsName, Json.Str(input["parentId"])) ?? throw new GraphQLFault(404, "Comment not found");
                var answer = Write(call, AnswersName, "parentId", Json.Str(parent["id"]), Json.Str(input["value"]));
                Notify(call.Store, Json.Str(parent["authorId"]), "ANSWER", "ANSWER", Json.Str(answer["id"]), Id(Me(call)));
                return AnswerView(call, answer);
            });
            Mutation(schema, "deleteComment", call => Removed(Own(call, call.Store.Find(CommentsName, call.Required("id")))));
            Mutation(schema, "deleteAnswer", call => Removed(Own(call, call.Store.Find(AnswersName, call.Required("id")))));
            Mutation(schema, "reportComment", call => ReportEntity(call, CommentsName, "COMMENT"));
            Mutation(schema, "reportAnswer", call => ReportEntity(call, AnswersName, "ANSWER"));

            // Hashtags.
            Query(schema, "tag", call =>
            {
                var id = call.Str("id");
                var name = call.Str("name");
                var tag = !string.IsNullOrEmpty(id) ? call.Store.Find(TagsName, id) : Tags(call.Store).FirstOrDefault(t => string.Equals(Json.Str(t["name"]), name, StringComparison.OrdinalIgnoreCase));
                return TagView(call, tag ?? throw new GraphQLFault(404, "Tag not found"));
            });
            Query(schema, "tags", call => Page(Tags(call.Store)
                .Where(t => (Json.Str(call.Arg("searchTerms")?["terms"]) ?? "").Trim('#') is var terms && Json.Str(t["name"]).Contains(terms, StringComparison.OrdinalIgnoreCase))
                .Select(t => TagView(call, t)).OrderByDescending(t => (int)t["appearances"]), call.Int("offset"), call.Int("count")));
            Mutation(schema, "followTag", call => FollowTag(call, true));
            Mutation(schema, "unfollowTag", call => FollowTag(call, false));

            // Notifications.
            Query(schema, "notifications", call =>
            {
                var type = Json.Str(call.Arg("notificationSearchInput")?["notificationType"]);
                var onlyNotRead = call.Bool("onlyNotRead") == true;
                var me = Id(Me(call));
                return Page(call.Store.Collection(NotificationsName).OfType<JObject>()
                    .Where(n => Json.Str(n["userId"]) == me && (type == null || Json.Str(n["type"]) == type) && (!onlyNotRead || Json.Bool(n["read"]) != true))
                    .OrderByDescending(n => Json.Str(n["createDate"]), StringComparer.Ordinal)
                    .Select(n => NotificationView(call, n)).Where(n => n != null), call.Int("offset"), call.Int("count"));
            });
            Mutation(schema, "markAsReadNotification", call =>
            {
                var notification = MyNotification(call);
                notification["read"] = true;
                return new JObject { ["id"] = notification["id"], ["read"] = true };
            });
            Mutation(schema, "deleteNotification", call => Removed(MyNotification(call)));

            // Settings: the menu, the legal advices.
            Query(schema, "pageTree", call => call.Store.Document("instories-pagetree") is JObject tree && call.Required("treeId") == Json.Str(tree["treeId"])
                ? tree : throw new GraphQLFault(404, "Page tree not found"));
            Query(schema, "userLegalAdvices", call => new JArray(call.Store.Collection(LegalName).OfType<JObject>()
                .Where(l => Json.Str(l["userId"]) == Id(call.User) && (call.Bool("onlyNotAccepted") != true || Json.Bool(l["accepted"]) != true))));
            Mutation(schema, "userAcceptsLegalAdvices", call =>
            {
                foreach (var id in (call.Arg("userLegalAdviceId") as JArray ?? new JArray()).Select(Json.Str))
                {
                    var advice = call.Store.Find(LegalName, id) ?? throw new GraphQLFault(404, "Legal advice not found");
                    advice["accepted"] = true;
                }
                return true;
            });
        }

        public void Endpoints(IEndpointRouteBuilder app)
        {
            // Pictures of the site: uploaded ones as sent, seeded ones drawn.
            app.MapGet(MediaPath + "{file}", (HttpContext http, string file) =>
            {
                var media = http.Store().Find(MediaName, Path.GetFileNameWithoutExtension(file));
                var data = Json.Str(media?["data"]);
                return data != null ? Results.Bytes(Convert.FromBase64String(data), Json.Str(media["mimetype"])) : Results.Bytes(Png.Solid(file), "image/png");
            });

            // Export of the caller's data (configuration instories.urlDownloadData ?siteId=instories).
            app.MapGet("/inetgeco/1/instories/data", (HttpContext http) =>
            {
                var store = http.Store();
                var me = Json.Str(http.Caller().RequireUser()["id"]);
                var data = new JObject
                {
                    ["user"] = Users.Public(FindUser(store, me)),
                    ["contents"] = new JArray(store.Collection(ContentsName).OfType<JObject>().Where(c => Json.Str(c["authorId"]) == me)),
                    ["comments"] = new JArray(store.Collection(CommentsName).OfType<JObject>().Where(c => Json.Str(c["authorId"]) == me)),
                    ["answers"] = new JArray(store.Collection(AnswersName).OfType<JObject>().Where(c => Json.Str(c["authorId"]) == me)),
                    ["follows"] = new JArray(Follows(store).Where(f => Json.Str(f["userOriginId"]) == me || Json.Str(f["userDestinationId"]) == me))
                };
                var zip = new MemoryStream();
                using (var archive = new System.IO.Compression.ZipArchive(zip, System.IO.Compression.ZipArchiveMode.Create, true))
                using (var entry = new StreamWriter(archive.CreateEntry("instories-data.json").Open()))
                {
                    entry.Write(data.ToString());
                }
                http.Response.Headers.ContentDisposition = "attachment; filename=\"instories-data-" + me + ".zip\"";
                return Results.Bytes(zip.ToArray(), "application/zip");
            });
        }

        // ---- registration, chained by the site header ----

        static void Query(Schema schema, string name, Func<Call, JToken> mine) => Chain(schema.Queries, name, mine, schema.Query);

        static void Mutation(Schema schema, string name, Func<Call, JToken> mine) => Chain(schema.Mutations, name, mine, schema.Mutation);

        static void Chain(Dictionary<string, Resolver> registered, string name, Func<Call, JToken> mine, Func<string, Resolver, Schema> register)
        {
            registered.TryGetValue(name, out var next);
            register(name, call => IsSite(call.Caller.Http) ? mine(call) : next != null ? next(call) : call.Default());
        }

        public static bool IsSite(HttpContext http) => http != null && http.Request.Headers["siteId"].ToString() == Site;

        // ---- people ----

        static string Id(JToken item) => Json.Str(item?["id"]);

        static IEnumerable<JObject> AllUsers(Store store) =>
            store.Collection(Users.Collection).OfType<JObject>().Select(u => Merge(store, u))
                .Concat(store.Collection(UsersName).OfType<JObject>().Where(u => store.Find(Users.Collection, Id(u)) == null));

        // A sign-in user with the site's overlay (activation, channels) put over it.
        static JObject Merge(Store store, JObject user)
        {
            var merged = (JObject)user.DeepClone();
            merged.Merge(store.Find(UsersName, Id(user)) ?? new JObject());
            return merged;
        }

        static JObject FindUser(Store store, string id) =>
            store.Find(Users.Collection, id) is JObject user ? Merge(store, user) : store.Find(UsersName, id);

        // The site's own record of a user (made for a sign-in user on first change).
        static JObject Overlay(Store store, string id) => store.Find(UsersName, id) ?? store.Add(UsersName, new JObject { ["id"] = id });

        // The acting user: the signed-in one, or the channel of theirs named by X-Impersonation-Id.
        static JObject Me(Call call)
        {
            var user = Merge(call.Store, call.User);
            var channel = call.Caller.Http?.Request.Headers["X-Impersonation-Id"].ToString();
            if (!string.IsNullOrEmpty(channel) && (user["channelIds"] as JArray ?? new JArray()).Any(c => Json.Str(c) == channel))
            {
                return FindUser(call.Store, channel);
            }
            return user;
        }

        static bool Activated(JObject user) => Json.Bool(user?["isSiteActivated"]) == true;

        static bool Text(JObject item, JToken terms) => Json.IsNull(terms) || Json.Str(terms).Trim() == "" || Lists.TextMatches(new JArray(item["username"], item["firstName"], item["lastName"]), Json.Str(terms).Trim('@'));

        static IEnumerable<JObject> Follows(Store store) => store.Collection(FollowsName).OfType<JObject>();

        static bool Validated(JObject follow) => Json.Bool(follow["validated"]) == true;

        static JObject FollowOf(Store store, string origin, string destination) =>
            Follows(store).FirstOrDefault(f => Json.Str(f["userOriginId"]) == origin && Json.Str(f["userDestinationId"]) == destination);

        static JObject Photo(string mediaId) => mediaId == null ? null : new JObject { ["id"] = mediaId, ["url"] = "/instories/" + mediaId + ".png" };

        // A user as seen by the acting user: counts, follow state both ways, channels.
        static JObject UserView(Call call, JObject user, bool withChannels)
        {
            if (user == null)
            {
                return null;
            }
            var store = call.Store;
            var id = Id(user);
            var me = Id(Me(call));
            var myFollow = FollowOf(store, me, id);
            var itsFollow = FollowOf(store, id, me);
            var view = new JObject
            {
                ["__typename"] = "User",
                ["id"] = id,
                ["employeeId"] = user["employeeId"],
                ["username"] = user["username"],
                ["firstName"] = user["firstName"],
                ["middleName"] = user["middleName"] ?? "",
                ["lastName"] = user["lastName"],
                ["lastUpdated"] = user["lastUpdated"],
                ["photoMedia"] = user["photoMedia"] is JObject photo && photo.HasValues ? photo : Photo(Json.Str(user["photoMediaId"])),
                ["countFollowers"] = Follows(store).Count(f => Json.Str(f["userDestinationId"]) == id && Validated(f)),
                ["countFollows"] = Follows(store).Count(f => Json.Str(f["userOriginId"]) == id && Validated(f)),
                ["isSiteActivated"] = Activated(user),
                ["activatedSitesId"] = Activated(user) ? new JArray(Site) : new JArray(),
                ["followingState"] = id == me ? "null" : myFollow == null ? "NO_FOLLOWING" : Validated(myFollow) ? "FOLLOWING" : "PENDING_ACCEPTANCE",
                ["myFollow"] = myFollow == null ? null : FollowFlat(store, myFollow),
                ["itsFollow"] = itsFollow == null ? null : FollowFlat(store, itsFollow),
                ["businessUnit"] = user["businessUnit"],
                ["workCenter"] = user["workCenter"],
                ["organizationalUnits"] = user["organizationalUnits"],
                ["countryList"] = user["countryList"]
            };
            if (withChannels)
            {
                view["channelsPerSite"] = new JArray((user["channelIds"] as JArray ?? new JArray()).Select(c => UserView(call, FindUser(store, Json.Str(c)), false)).Where(c => c != null));
            }
            return view;
        }

        static JObject FollowFlat(Store store, JObject follow) => new JObject
        {
            ["__typename"] = "Follow",
            ["id"] = follow["id"],
            ["userOriginId"] = follow["userOriginId"],
            ["userDestinationId"] = follow["userDestinationId"],
            ["validated"] = Validated(follow),
            ["createdAt"] = follow["createdAt"],
            ["mutualFollow"] = FollowOf(store, Json.Str(follow["userDestinationId"]), Json.Str(follow["userOriginId"])) is JObject back && Validated(back)
        };

        static JObject FollowView(Call call, JObject follow)
        {
            var view = FollowFlat(call.Store, follow);
            view["userOrigin"] = UserView(call, FindUser(call.Store, Json.Str(follow["userOriginId"])), false);
            view["userDestination"] = UserView(call, FindUser(call.Store, Json.Str(follow["userDestinationId"])), false);
            return view;
        }

        // addFriend(userId): follows a public user at once; a private one gets a request to validate.
        static JToken AddFriend(Call call)
        {
            var me = Id(Me(call));
            var target = FindUser(call.Store, call.Required("userId")) ?? throw new GraphQLFault(404, "User not found");
            if (Id(target) == me)
            {
                throw new GraphQLFault(400, "You cannot follow yourself");
            }
            var follow = FollowOf(call.Store, me, Id(target));
            if (follow == null)
            {
                var isPrivate = Json.Bool(target["private"]) == true;
                follow = call.Store.Add(FollowsName, new JObject
                {
                    ["id"] = call.Store.NextId(FollowsName),
                    ["userOriginId"] = me,
                    ["userDestinationId"] = Id(target),
                    ["validated"] = !isPrivate,
                    ["createdAt"] = Now()
                });
                Notify(call.Store, Id(target), isPrivate ? "VALIDATE_FOLLOW" : "FOLLOW", "FOLLOW", Json.Str(follow["id"]));
            }
            return FollowView(call, follow);
        }

        // ---- posts ----

        // searchTerms {siteId (the structure) | structureId, authorId, tagIds}: the posts of activated authors, newest first;
        // a private author's only for the author and those whose follow they validated.
        static IEnumerable<JObject> Contents(Store store, JObject terms, string me = null)
        {
            terms ??= new JObject();
            var author = Json.Str(terms["authorId"]);
            var tags = (terms["tagIds"] as JArray ?? new JArray()).Select(Json.Str).Where(t => !string.IsNullOrEmpty(t)).ToList();
            return store.Collection(ContentsName).OfType<JObject>()
                .Where(c => (author == null || Json.Str(c["authorId"]) == author) && tags.All(t => Has(c["tagIds"], t)))
                .Where(c => author != null || Activated(FindUser(store, Json.Str(c["authorId"]))))
                .Where(c => me == null || Json.Str(c["authorId"]) == me || Json.Bool(FindUser(store, Json.Str(c["authorId"]))?["private"]) != true
                    || FollowOf(store, me, Json.Str(c["authorId"])) is JObject f && Validated(f))
                .OrderByDescending(c => Json.Str(c["publishDate"]), StringComparer.Ordinal);
        }

        static bool Has(JToken list, string id) => list is JArray array && array.Any(t => Json.Str(t) == id);

        static JObject ContentView(Call call, JObject content)
        {
            var store = call.Store;
            var me = Id(Me(call));
            var id = Json.Str(content["id"]);
            var comments = Comments(store, id).ToList();
            var fields = new JArray(new JObject { ["__typename"] = "ContentFieldText", ["path"] = "body", ["value"] = new JArray(content["body"] ?? "") });
            if (content["mediaIds"] is JArray ids && ids.Count > 0)
            {
                fields.Add(new JObject { ["__typename"] = "ContentFieldMedia", ["path"] = Json.Str(content["mediaPath"]) ?? "media", ["media"] = new JArray(ids.Select(m => Media(store, Json.Str(m)))) });
            }
            return new JObject
            {
                ["__typename"] = "Content",
                ["id"] = id,
                ["siteId"] = Site,
                ["author"] = UserView(call, FindUser(store, Json.Str(content["authorId"])), false),
                ["publishDate"] = content["publishDate"],
                ["createDate"] = content["publishDate"],
                ["defaultLanguage"] = content["defaultLanguage"] ?? "en_US",
                ["countLikes"] = (content["likes"] as JArray)?.Count ?? 0,
                ["iLike"] = Has(content["likes"], me),
                ["countComments"] = comments.Count,
                ["comments"] = new JArray(comments.Select(c => CommentView(call, c))),
                ["tags"] = new JArray((content["tagIds"] as JArray ?? new JArray()).Select(t => call.Store.Find(TagsName, Json.Str(t))).Where(t => t != null).Select(t => TagView(call, t))),
                ["notifiedUsers"] = Mentioned(call, content),
                ["current"] = new JObject { ["id"] = id, ["title"] = content["title"], ["contentFields"] = fields }
            };
        }

        static JObject Media(Store store, string id)
        {
            var media = store.Find(MediaName, id);
            var mimetype = Json.Str(media?["mimetype"]) ?? "image/png";
            var url = "/instories/" + id + (mimetype == "image/jpeg" ? ".jpg" : mimetype == "video/mp4" ? ".mp4" : ".png");
            var view = new JObject
            {
                ["__typename"] = mimetype.StartsWith("video/") ? "Video" : "Image",
                ["id"] = id,
                ["url"] = url,
                ["width"] = Json.Int(media?["width"]) ?? 1080,
                ["height"] = Json.Int(media?["height"]) ?? 1080
            };
            view["mediaVersions"] = new JArray(new JObject { ["mimetype"] = mimetype, ["id"] = id, ["url"] = url, ["width"] = view["width"], ["height"] = view["height"] });
            return view;
        }

        // content(content: ContentInput): a new post of the acting user, or an edit of theirs (id given); the media ids
        // are those the multipart upload put in mediaInfo (or the kept ones on an edit).
        static JToken Publish(Call call)
        {
            var input = call.Arg("content") as JObject ?? throw new GraphQLFault("Argument \"content\" is required.");
            var me = Me(call);
            if (!Activated(me))
            {
                throw new GraphQLFault(403, "Activate your profile to publish");
            }
            var fields = (Prop(Prop(input, "version"), "contentFields") as JArray ?? new JArray()).OfType<JObject>().ToList();
            var body = string.Join(" ", fields.Where(f => Json.Str(Prop(f, "path")) == "body").SelectMany(f => (Prop(f, "value") as JArray ?? new JArray()).Select(Json.Str)));
            if (ForbiddenWords.Any(w => body.Contains(w, StringComparison.OrdinalIgnoreCase)))
            {
                throw new GraphQLFault(1200, "The content contains forbidden words");
            }
            var media = fields.FirstOrDefault(f => Prop(f, "mediaInfo") != null);
            var mediaIds = media == null ? new List<string>() : (Prop(media, "mediaInfo") is JArray list ? list.Select(m => Json.Str(Prop(m, "id"))) : new[] { Json.Str(Prop(Prop(media, "mediaInfo"), "id")) })
                .Where(m => !string.IsNullOrEmpty(m) && !m.StartsWith("variables.")).ToList();
            var id = Json.Str(Prop(input, "id"));
            JObject content;
            if (id != null)
            {
                content = Own(call, call.Store.Find(ContentsName, id));
            }
            else
            {
                if (mediaIds.Count == 0)
                {
                    throw new GraphQLFault(400, "A post needs a photo or a video");
                }
                content = call.Store.Add(ContentsName, new JObject
                {
                    ["id"] = call.Store.NextId(ContentsName),
                    ["authorId"] = Id(me),
                    ["publishDate"] = Now(),
                    ["likes"] = new JArray()
                });
            }
            content["title"] = Json.Str(Prop(Prop(input, "version"), "title"));
            content["defaultLanguage"] = Json.Str(Prop(input, "defaultLanguage")) ?? Json.Str(Prop(Prop(input, "version"), "language")) ?? "en_US";
            content["body"] = body;
            if (mediaIds.Count > 0)
            {
                content["mediaPath"] = Json.Str(Prop(media, "path")) ?? "media";
                content["mediaIds"] = new JArray(mediaIds);
            }
            Words(call, content, body, Json.Str(content["id"]));
            return ContentView(call, content);
        }

        // The tags (#word, made when new) and mentions (@username, notified) of a text.
        static void Words(Call call, JObject item, string text, string contentId)
        {
            var tags = Regex.Matches(text ?? "", @"#([\p{L}\p{N}_]+)").Select(m => m.Groups[1].Value.ToLowerInvariant()).Distinct().Select(name =>
                Id(Tags(call.Store).FirstOrDefault(t => Json.Str(t["name"]) == name) ?? call.Store.Add(TagsName, new JObject { ["id"] = "is-tag-" + (Tags(call.Store).Count() + 1), ["name"] = name, ["followers"] = new JArray() })));
            item["tagIds"] = new JArray(tags.ToList());
            var before = (item["notifiedUserIds"] as JArray ?? new JArray()).Select(Json.Str).ToList();
            var mentioned = Regex.Matches(text ?? "", @"@([\w.\-]+)").Select(m => AllUsers(call.Store).FirstOrDefault(u => Json.Str(u["username"]) == m.Groups[1].Value)).Where(u => u != null).Select(Id).Distinct().ToList();
            item["notifiedUserIds"] = new JArray(mentioned);
            foreach (var user in mentioned.Except(before))
            {
                Notify(call.Store, user, "MENTION", "CONTENT", contentId, Id(Me(call)));
            }
        }

        static JArray Mentioned(Call call, JObject item) =>
            new JArray((item["notifiedUserIds"] as JArray ?? new JArray()).Select(u => UserView(call, FindUser(call.Store, Json.Str(u)), false)).Where(u => u != null));

        // The item when the acting user wrote it; else a 404 / 403 fault.
        static JObject Own(Call call, JObject item)
        {
            if (item == null)
            {
                throw new GraphQLFault(404, "Not found");
            }
            if (Json.Str(item["authorId"]) != Id(Me(call)))
            {
                throw new GraphQLFault(403, "Only the author can change this");
            }
            return item;
        }

        static JObject Report(Call call, string type, string entityId, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new GraphQLFault(400, "The report needs a text");
            }
            return call.Store.Add(ReportsName, new JObject
            {
                ["id"] = call.Store.NextId(ReportsName),
                ["entityType"] = type,
                ["entityId"] = entityId,
                ["contentId"] = type == "CONTENT" ? entityId : null,
                ["text"] = text,
                ["userId"] = Id(Me(call)),
                ["status"] = "PENDING"
            });
        }

        static JToken ReportEntity(Call call, string collection, string type)
        {
            var input = call.Arg("report") as JObject ?? new JObject();
            var item = call.Store.Find(collection, Json.Str(input["entityId"])) ?? throw new GraphQLFault(404, "Not found");
            var report = Report(call, type, Id(item), Json.Str(input["text"]));
            report["entityId"] = Id(item);
            return report;
        }

        // ---- comments and answers ----

        static IEnumerable<JObject> Comments(Store store, string contentId) =>
            store.Collection(CommentsName).OfType<JObject>().Where(c => Json.Str(c["contentId"]) == contentId).OrderBy(c => Json.Str(c["createdAt"]), StringComparer.Ordinal);

        static IEnumerable<JObject> Answers(Store store, string parentId) =>
            store.Collection(AnswersName).OfType<JObject>().Where(c => Json.Str(c["parentId"]) == parentId).OrderBy(c => Json.Str(c["createdAt"]), StringComparer.Ordinal);

        static JObject Write(Call call, string collection, string parentKey, string parentId, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new GraphQLFault(400, "The text is empty");
            }
            if (ForbiddenWords.Any(w => value.Contains(w, StringComparison.OrdinalIgnoreCase)))
            {
                throw new GraphQLFault(1200, "The text contains forbidden words");
            }
            // Comments and answers are rows of one list on the phone: their ids never meet.
            var id = Math.Max(long.Parse(call.Store.NextId(CommentsName)), long.Parse(call.Store.NextId(AnswersName)));
            var item = call.Store.Add(collection, new JObject
            {
                ["id"] = id.ToString(CultureInfo.InvariantCulture),
                [parentKey] = parentId,
                ["authorId"] = Id(Me(call)),
                ["value"] = value,
                ["createdAt"] = Now()
            });
            Words(call, item, value, parentKey == "contentId" ? parentId : Json.Str(call.Store.Find(CommentsName, parentId)?["contentId"]));
            return item;
        }

        static JObject CommentView(Call call, JObject comment)
        {
            var answers = Answers(call.Store, Id(comment)).ToList();
            var view = Written(call, comment);
            view["__typename"] = "Comment";
            view["contentId"] = comment["contentId"];
            view["countAnswers"] = answers.Count;
            view["answers"] = new JArray(answers.Select(a => AnswerView(call, a)));
            return view;
        }

        static JObject AnswerView(Call call, JObject answer)
        {
            var view = Written(call, answer);
            view["__typename"] = "Answer";
            view["parentId"] = answer["parentId"];
            view["userId"] = answer["authorId"];
            return view;
        }

        static JObject Written(Call call, JObject item) => new JObject
        {
            ["id"] = item["id"],
            ["value"] = item["value"],
            ["createdAt"] = item["createdAt"],
            ["author"] = UserView(call, FindUser(call.Store, Json.Str(item["authorId"])), false),
            ["tags"] = new JArray((item["tagIds"] as JArray ?? new JArray()).Select(t => call.Store.Find(TagsName, Json.Str(t))).Where(t => t != null).Select(t => new JObject { ["id"] = t["id"], ["name"] = t["name"] })),
            ["notifiedUsers"] = Mentioned(call, item)
        };

        // ---- hashtags ----

        static IEnumerable<JObject> Tags(Store store) => store.Collection(TagsName).OfType<JObject>();

        static JObject TagView(Call call, JObject tag) => new JObject
        {
            ["id"] = tag["id"],
            ["name"] = tag["name"],
            ["siteId"] = Site,
            ["appearances"] = Contents(call.Store, null).Count(c => Has(c["tagIds"], Id(tag))),
            ["isFollowed"] = Has(tag["followers"], Id(Me(call)))
        };

        static JToken FollowTag(Call call, bool follow)
        {
            var tag = call.Store.Find(TagsName, call.Required("tagId")) ?? throw new GraphQLFault(404, "Tag not found");
            var followers = tag["followers"] as JArray ?? (JArray)(tag["followers"] = new JArray());
            var me = Id(Me(call));
            followers.Where(f => Json.Str(f) == me).ToList().ForEach(f => f.Remove());
            if (follow)
            {
                followers.Add(me);
                return TagView(call, tag);
            }
            return true;
        }

        // ---- notifications ----

        static void Notify(Store store, string userId, string type, string entityType, string entityId, string from = null)
        {
            if (userId == null || (from != null && userId == from))
            {
                return;
            }
            store.Add(NotificationsName, new JObject
            {
                ["id"] = store.NextId(NotificationsName),
                ["userId"] = userId,
                ["type"] = type,
                ["targetEntityType"] = entityType,
                ["targetEntityId"] = entityId,
                ["fromUserId"] = from,
                ["read"] = false,
                ["createDate"] = Now()
            });
        }

        static JObject MyNotification(Call call)
        {
            var notification = call.Store.Find(NotificationsName, call.Required("id")) ?? throw new GraphQLFault(404, "Notification not found");
            if (Json.Str(notification["userId"]) != Id(Me(call)))
            {
                throw new GraphQLFault(403, "Not your notification");
            }
            return notification;
        }

        // The notification with its target (a like, comment, answer, follow or post); null when the target is gone.
        static JObject NotificationView(Call call, JObject notification)
        {
            var store = call.Store;
            var id = Json.Str(notification["targetEntityId"]);
            JObject target = null;
            switch (Json.Str(notification["targetEntityType"]))
            {
                case "LIKE":
                    var liked = store.Find(ContentsName, id);
                    target = liked == null ? null : new JObject
                    {
                        ["__typename"] = "Like",
                        ["id"] = id + "-" + notification["fromUserId"],
                        ["author"] = UserView(call, FindUser(store, Json.Str(notification["fromUserId"])), false),
                        ["contentId"] = id,
                        ["content"] = ContentView(call, liked)
                    };
                    break;
                case "COMMENT":
                    var comment = store.Find(CommentsName, id);
                    target = comment == null ? null : CommentView(call, comment);
                    if (target != null)
                    {
                        target["content"] = store.Find(ContentsName, Json.Str(comment["contentId"])) is JObject c ? ContentView(call, c) : null;
                    }
                    break;
                case "ANSWER":
                    var answer = store.Find(AnswersName, id);
                    target = answer == null ? null : AnswerView(call, answer);
                    if (target != null)
                    {
                        target["content"] = store.Find(ContentsName, Json.Str(store.Find(CommentsName, Json.Str(answer["parentId"]))?["contentId"])) is JObject c ? ContentView(call, c) : null;
                    }
                    break;
                case "FOLLOW":
                    target = store.Find(FollowsName, id) is JObject follow ? FollowView(call, follow) : null;
                    break;
                default:
                    target = store.Find(ContentsName, id) is JObject content ? ContentView(call, content) : null;
                    break;
            }
            if (target == null)
            {
                return null;
            }
            return new JObject
            {
                ["__typename"] = "Notification",
                ["id"] = notification["id"],
                ["read"] = Json.Bool(notification["read"]) == true,
                ["type"] = notification["type"],
                ["createDate"] = notification["createDate"],
                ["targetEntityId"] = id,
                ["targetEntityType"] = notification["targetEntityType"],
                ["targetEntity"] = target
            };
        }

        // ---- helpers ----

        // A page of items: the nodes and pageInfo (cursor = offset) when selected, else the list; after is a cursor.
        static JToken Paged(Call call, IEnumerable<JToken> items)
        {
            var paging = new JObject(call.Args.Properties().Where(p => p.Name == "count" || p.Name == "offset" || p.Name == "after").Select(p => new JProperty(p)));
            return Lists.Shape(Lists.Query(items, paging, call), call.Selects("nodes") || call.Selects("pageInfo"));
        }

        static bool Removed(JToken item)
        {
            item.Remove();
            return true;
        }

        static JArray Page(IEnumerable<JToken> items, int? offset, int? count) => new JArray(items.Skip(Math.Max(offset ?? 0, 0)).Take(count ?? int.MaxValue));

        static JToken Prop(JToken token, string name) =>
            token is JObject o ? o.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))?.Value : null;

        static string Now() => DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture);
    }
}
