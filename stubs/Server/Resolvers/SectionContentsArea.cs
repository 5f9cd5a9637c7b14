// Stand-in for the app's back-ends: the content GraphQL back-end of the INET sections (Fashion World,
// JoinLife, Locals, Stayawake, TravelIn, ZH, Changemaker, ZCH, ZDT), the calls on /inetgeco/1/graphql whose header
// siteId is one of Sites (other sites' calls go on to whatever answered them before).
// Store (seeded from data/sections2-*.json):
//   sections2-contents   {id, siteId, structureId, structureType?, categoryIds[], authorId?, publishDate, priority?,
//                         allowsLikes, allowsComments, location [lat, lng]?, likes[user], ratings{user: n}, title,
//                         fields{path: value}} where a value is written plainly and answered as the app's content field:
//                         "text" or ["a", "b"] -> ContentFieldText, {"html"} -> ContentFieldHtml, {"image"|"video"|
//                         "document": url} -> ContentFieldMedia, {"map": [lat, lng]} -> ContentFieldMap, {"options": [..]}
//                         -> ContentFieldSelector, [{...}, {...}] -> ContentFieldGroup (one repetition each).
//   sections2-categories {id, siteId, name, parentId, priority}
//   sections2-comments   {id, siteId, contentId, parentId (answers), value, createdAt, userId, likes[user], author (of a
//                         colleague who is not among the users)}
//   sections2-reports    {id, siteId, entityId, kind, text, userId} (reports made from the app).

using System.Globalization;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed class SectionContentsArea : IArea
    {
        public static readonly HashSet<string> Sites = new HashSet<string>(StringComparer.Ordinal)
        {
            "fashion", "joinlife", "locals", "sa", "travelin", "zh", "changemaker", "zch", "zdt"
        };

        public const string Contents = "sections2-contents";
        public const string Categories = "sections2-categories";
        public const string Comments = "sections2-comments";
        public const string Reports = "sections2-reports";

        public void Resolvers(Schema schema)
        {
            foreach (var type in new[] { "ContentFieldText", "ContentFieldMedia", "ContentFieldSelector", "ContentFieldGroup", "ContentFieldHtml", "ContentFieldMap" })
            {
                schema.Implements(type, "IContentField");
            }
            Query(schema, "contents", call => Page(call, Search(call, call.Arg("searchTerms") as JObject)));
            Query(schema, "countContents", call => Search(call, call.Arg("searchTerms") as JObject).Count());
            Query(schema, "contentsAdvancedSearch", call => Page(call, Advanced(call, call.Str("query"))));
            Query(schema, "content", call => Expand(call, Own(call, Contents).FirstOrDefault(c => Json.Str(c["id"]) == call.Required("id"))
                ?? throw new GraphQLFault(404, "Content not found")));
            Query(schema, "category", call => Category(call, Own(call, Categories).FirstOrDefault(c => Json.Str(c["id"]) == call.Required("id"))));
            Query(schema, "comments", call => Page(call, Own(call, Comments).Where(c => Json.Str(c["contentId"]) == call.Required("contentId") && Json.IsNull(c["parentId"]))
                .OrderByDescending(c => Json.Str(c["createdAt"]), StringComparer.Ordinal).Select(c => Comment(call, c))));
            Query(schema, "answers", call => Page(call, Answers(call, call.Required("parentId"))));

            Mutation(schema, "comment", call => AddComment(call, call.Arg("comment") as JObject, null));
            Mutation(schema, "answer", call => AddComment(call, call.Arg("answer") as JObject, Json.Str(call.Arg("answer")?["parentId"])));
            Mutation(schema, "deleteComment", call => Delete(call));
            Mutation(schema, "deleteAnswer", call => Delete(call));
            Mutation(schema, "like", call => Like(call, call.Arg("like") as JObject));
            Mutation(schema, "rating", call => Rate(call, call.Arg("rating") as JObject));
            Mutation(schema, "reportComment", call => Report(call, "comment", call.Arg("report") as JObject));
            Mutation(schema, "reportAnswer", call => Report(call, "answer", call.Arg("report") as JObject));
            Mutation(schema, "createCommentReport", call => Report(call, "comment", (call.Arg("input") ?? call.Arg("report")) as JObject));
            Mutation(schema, "createContentReport", call => Report(call, "content", call.Arg("input") as JObject));
            Mutation(schema, "content", call => AddForm(call, call.Arg("content") as JObject));
        }

        static void Query(Schema schema, string name, Func<Call, JToken> mine) => Chain(schema.Queries, name, mine, schema.Query);

        static void Mutation(Schema schema, string name, Func<Call, JToken> mine) => Chain(schema.Mutations, name, mine, schema.Mutation);

        static void Chain(Dictionary<string, Resolver> registered, string name, Func<Call, JToken> mine, Func<string, Resolver, Schema> register)
        {
            registered.TryGetValue(name, out var next);
            register(name, call => Sites.Contains(Site(call) ?? "") ? mine(call) : next != null ? next(call) : call.Default());
        }

        static string Site(Call call) => call.Caller.Http?.Request.Headers["siteId"].ToString();

        static IEnumerable<JObject> Own(Call call, string collection) =>
            call.Store.Collection(collection).OfType<JObject>().Where(o => Json.Str(o["siteId"]) == Site(call));

        // Paged by count/offset (and sorted by sort when it names a stored field); a page when nodes are selected.
        static JToken Page(Call call, IEnumerable<JToken> items)
        {
            var paging = new JObject(call.Args.Properties().Where(p => p.Name == "count" || p.Name == "offset").Select(p => new JProperty(p)));
            var sort = call.Arg("sort") as JObject;
            if (sort != null && Json.Str(sort["field"]) != "LOCATION")
            {
                paging["sort"] = sort.DeepClone();
            }
            if (Json.Str(call.Arg("order")) == "ASC")
            {
                items = items.Reverse();
            }
            return Lists.Shape(Lists.Query(items.ToList(), paging, call), call.Selects("nodes") || call.Selects("pageInfo") || call.Selects("totalCount"));
        }

        // ---- contents ----

        static IEnumerable<JToken> Search(Call call, JObject terms)
        {
            terms ??= new JObject();
            IEnumerable<JObject> items = Own(call, Contents);
            var structures = Values(terms["structureId"]).Concat(Values(terms["structureListId"])).ToList();
            if (structures.Count > 0)
            {
                items = items.Where(c => structures.Contains(Json.Str(c["structureId"])));
            }
            // Every category asked for (a place of this city in this section).
            var categories = Values(terms["categoryId"]).Concat(Values(terms["categoryIds"])).ToList();
            items = items.Where(c => categories.All(Values(c["categoryIds"]).Contains));
            if (Json.Str(terms["authorId"]) is string author)
            {
                items = items.Where(c => Json.Str(c["authorId"]) == author);
            }
            var type = Json.Str(terms["structureType"]);
            items = items.Where(c => Json.Str(c["structureType"]) == type || (type == null && c["structureType"] == null));
            if ((Json.Str(terms["terms"]) ?? Json.Str(terms["searchTerm"])) is string text && text.Trim().Length > 0)
            {
                items = items.Where(c => Lists.TextMatches(new JObject { ["title"] = c["title"], ["fields"] = c["fields"] }, text));
            }
            var list = items.OrderByDescending(c => Json.Str(c["publishDate"]), StringComparer.Ordinal).ToList();
            if (terms["location"]?["circleShape"] is JObject circle && Json.Double(circle["latitude"]) is double lat && Json.Double(circle["longitude"]) is double lng)
            {
                var radius = Json.Double(circle["distance"]) ?? double.MaxValue;
                list = list.Where(c => c["location"] is JArray)
                    .Select(c => (c, d: Kilometres(lat, lng, (double)c["location"][0], (double)c["location"][1])))
                    .Where(x => x.d <= radius).OrderBy(x => x.d).Select(x => x.c).ToList();
            }
            return list.Select(c => Expand(call, c));
        }

        // query: "(structureId:'1' OR structureId: '2') AND categoryId:'3'": each field must take one of its values.
        static IEnumerable<JToken> Advanced(Call call, string query)
        {
            var wanted = Regex.Matches(query ?? "", @"(\w+)\s*:\s*'([^']*)'").GroupBy(m => m.Groups[1].Value, m => m.Groups[2].Value).ToList();
            return Own(call, Contents).Where(c => c["structureType"] == null && wanted.All(g => g.Contains(g.Key == "categoryId"
                    ? Values(c["categoryIds"]).FirstOrDefault(g.Contains) : Json.Str(c[g.Key]))))
                .OrderByDescending(c => Json.Str(c["publishDate"]), StringComparer.Ordinal)
                .Select(c => Expand(call, c));
        }

        static JObject Expand(Call call, JObject c)
        {
            var user = call.Caller.UserName;
            var likes = Values(c["likes"]).ToList();
            var ratings = c["ratings"] as JObject ?? new JObject();
            var fields = new JArray((c["fields"] as JObject ?? new JObject()).Properties().Select(p => Field(p.Name, p.Value, Json.Str(c["id"]))));
            var result = new JObject
            {
                ["id"] = c["id"],
                ["siteId"] = c["siteId"],
                ["structureId"] = c["structureId"],
                ["publishDate"] = c["publishDate"],
                ["priority"] = c["priority"],
                ["allowsLikes"] = c["allowsLikes"] ?? true,
                ["allowsComments"] = c["allowsComments"] ?? true,
                ["countLikes"] = likes.Count,
                ["iLike"] = user != null && likes.Contains(user),
                ["iFavourite"] = false,
                ["countComments"] = call.Store.Collection(Comments).Count(o => Json.Str(o["contentId"]) == Json.Str(c["id"]) && Json.IsNull(o["parentId"])),
                ["iRating"] = user != null ? Json.Int(ratings[user]) ?? 0 : 0,
                ["averageRating"] = ratings.Count == 0 ? 0 : Math.Round(ratings.Properties().Average(p => (double)p.Value), 1),
                ["countUserRatings"] = ratings.Count,
                ["author"] = Author(call, Json.Str(c["authorId"])),
                ["categoriesId"] = new JArray(Values(c["categoryIds"])),
                ["categoryIds"] = new JArray(Values(c["categoryIds"])),
                ["categories"] = new JArray(Values(c["categoryIds"]).Select(id => new JObject { ["id"] = id, ["name"] = Json.Str(call.Store.Find(Categories, id)?["name"]) })),
                ["title"] = c["title"],
                ["contentVersionScope"] = new JObject { ["id"] = c["id"], ["title"] = c["title"], ["contentFields"] = fields }
            };
            return result;
        }

        static JObject Field(string path, JToken value, string contentId)
        {
            var field = new JObject { ["path"] = path };
            switch (value)
            {
                case JArray array when array.All(v => v is JObject):
                    field["__typename"] = "ContentFieldGroup";
                    field["contentFields"] = new JArray(array.Select(o => new JArray(((JObject)o).Properties().Select(p => Field(p.Name, p.Value, contentId)))));
                    break;
                case JObject o when o["html"] != null:
                    field["__typename"] = "ContentFieldHtml";
                    field["value"] = new JArray(o["html"]);
                    break;
                case JObject o when o["map"] is JArray point:
                    field["__typename"] = "ContentFieldMap";
                    field["map"] = new JArray(new JObject { ["coordinate"] = new JArray(new JObject { ["latitude"] = Json.Str(point[0]), ["longitude"] = Json.Str(point[1]) }) });
                    break;
                case JObject o when o["options"] != null:
                    field["__typename"] = "ContentFieldSelector";
                    field["selectedOptions"] = new JArray { new JArray(Values(o["options"])) };
                    break;
                case JObject o:
                    var kind = o["image"] != null ? "Image" : o["video"] != null ? "Video" : "Document";
                    var url = Json.Str(o["image"] ?? o["video"] ?? o["document"]);
                    var mime = kind == "Image" ? "image/jpeg" : kind == "Video" ? "video/mp4" : url.EndsWith(".mp3", StringComparison.Ordinal) ? "audio/mpeg" : "application/pdf";
                    field["__typename"] = "ContentFieldMedia";
                    field["media"] = new JArray(new JObject
                    {
                        ["__typename"] = kind,
                        ["id"] = contentId + "-" + path,
                        ["url"] = url,
                        ["path"] = url,
                        ["width"] = 1080,
                        ["height"] = 720,
                        ["mediaVersions"] = new JArray(new JObject { ["mimetype"] = mime, ["version"] = 1, ["diskstore"] = "media", ["createDate"] = "2026-11-01T10:00:00Z" })
                    });
                    break;
                default:
                    field["__typename"] = "ContentFieldText";
                    field["value"] = new JArray(Values(value));
                    break;
            }
            return field;
        }

        static JToken Category(Call call, JObject category)
        {
            if (category == null)
            {
                throw new GraphQLFault(404, "Category not found");
            }
            JObject Shape(JObject c)
            {
                var children = Own(call, Categories).Where(s => Json.Str(s["parentId"]) == Json.Str(c["id"])).OrderBy(s => Json.Int(s["priority"]) ?? 0).ToList();
                var name = Json.Str(c["name"]);
                return new JObject
                {
                    ["id"] = c["id"],
                    ["name"] = name,
                    ["parentId"] = c["parentId"],
                    ["priority"] = c["priority"],
                    ["description"] = c["description"],
                    ["nameTranslatable"] = new JObject { ["defaultLocale"] = "en_US", ["value"] = new JArray(new JObject { ["key"] = "en_US", ["value"] = name }) },
                    ["countSubcategories"] = children.Count,
                    ["subcategories"] = new JArray(children.Select(s => new JObject(s.Properties().Select(p => new JProperty(p))) { ["countSubcategories"] = Own(call, Categories).Count(x => Json.Str(x["parentId"]) == Json.Str(s["id"])), ["nameTranslatable"] = new JObject { ["defaultLocale"] = "en_US", ["value"] = new JArray(new JObject { ["key"] = "en_US", ["value"] = s["name"] }) } }))
                };
            }
            return Shape(category);
        }

        // ---- comments, likes, ratings, reports, forms ----

        static JObject Author(Call call, string userId)
        {
            var user = userId == null ? null : call.Store.Find(Users.Collection, userId) ?? Users.Find(call.Store, userId);
            return user == null ? null : new JObject
            {
                ["id"] = user["id"], ["username"] = user["username"], ["firstName"] = user["firstName"], ["middleName"] = user["middleName"],
                ["lastName"] = user["lastName"], ["photoMedia"] = user["photoMedia"]
            };
        }

        static IEnumerable<JToken> Answers(Call call, string parentId) =>
            Own(call, Comments).Where(c => Json.Str(c["parentId"]) == parentId)
                .OrderByDescending(c => Json.Str(c["createdAt"]), StringComparer.Ordinal).Select(c => Comment(call, c));

        static JObject Comment(Call call, JObject c)
        {
            var likes = Values(c["likes"]).ToList();
            var result = new JObject
            {
                ["id"] = c["id"], ["value"] = c["value"], ["createdAt"] = c["createdAt"], ["contentId"] = c["contentId"], ["parentId"] = c["parentId"],
                ["userId"] = c["userId"], ["author"] = Author(call, Json.Str(c["userId"])) ?? c["author"],
                ["countLikes"] = likes.Count, ["iLike"] = likes.Contains(call.Caller.UserName ?? "")
            };
            if (Json.IsNull(c["parentId"]))
            {
                var answers = new JArray(Answers(call, Json.Str(c["id"])));
                result["countAnswers"] = answers.Count;
                result["answers"] = answers;
            }
            return result;
        }

        static JToken AddComment(Call call, JObject input, string parentId)
        {
            var user = call.User;
            var value = Json.Str(input?["value"]);
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new GraphQLFault(400, "The comment is empty");
            }
            var contentId = Json.Str(input["contentId"]);
            if (parentId != null)
            {
                var parent = Own(call, Comments).FirstOrDefault(c => Json.Str(c["id"]) == parentId) ?? throw new GraphQLFault(404, "Comment not found");
                contentId = Json.Str(parent["contentId"]);
            }
            else if (!Own(call, Contents).Any(c => Json.Str(c["id"]) == contentId))
            {
                throw new GraphQLFault(404, "Content not found");
            }
            var comment = call.Store.Add(Comments, new JObject
            {
                ["siteId"] = Site(call), ["contentId"] = contentId, ["parentId"] = parentId == null ? JValue.CreateNull() : parentId, ["value"] = value,
                ["createdAt"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture), ["userId"] = user["id"], ["likes"] = new JArray()
            });
            return Comment(call, comment);
        }

        static JToken Delete(Call call)
        {
            var user = call.User;
            var id = call.Required("id");
            var comment = Own(call, Comments).FirstOrDefault(c => Json.Str(c["id"]) == id) ?? throw new GraphQLFault(404, "Comment not found");
            if (Json.Str(comment["userId"]) != Json.Str(user["id"]))
            {
                throw new GraphQLFault(403, "Only the author can delete a comment");
            }
            foreach (var answer in Own(call, Comments).Where(c => Json.Str(c["parentId"]) == id).ToList())
            {
                answer.Remove();
            }
            comment.Remove();
            return true;
        }

        // like {contentId} likes a content, like {targetEntityId} (ZH and ZCH: {entityId}) a comment or answer; liking again takes it back.
        static JToken Like(Call call, JObject input)
        {
            var user = Json.Str(call.User["username"]);
            var id = Json.Str(input?["contentId"]) ?? Json.Str(input?["targetEntityId"]) ?? Json.Str(input?["entityId"]) ?? throw new GraphQLFault("Argument \"like\" is required.");
            var target = Own(call, Contents).Concat(Own(call, Comments)).FirstOrDefault(c => Json.Str(c["id"]) == id) ?? throw new GraphQLFault(404, "Not found");
            if (target["likes"] is not JArray likes)
            {
                target["likes"] = likes = new JArray();
            }
            var mine = likes.FirstOrDefault(l => Json.Str(l) == user);
            if (mine != null)
            {
                mine.Remove();
            }
            else
            {
                likes.Add(user);
            }
            return new JObject { ["id"] = id, ["countLikes"] = likes.Count, ["iLike"] = mine == null };
        }

        static JToken Rate(Call call, JObject input)
        {
            var user = Json.Str(call.User["username"]);
            var value = Json.Int(input?["value"]) ?? 0;
            if (value < 1 || value > 5)
            {
                throw new GraphQLFault(400, "The rating goes from 1 to 5");
            }
            var content = Own(call, Contents).FirstOrDefault(c => Json.Str(c["id"]) == Json.Str(input["contentId"])) ?? throw new GraphQLFault(404, "Content not found");
            if (content["ratings"] is not JObject ratings)
            {
                content["ratings"] = ratings = new JObject();
            }
            ratings[user] = value;
            return new JObject { ["id"] = content["id"] + "-" + user, ["content"] = Expand(call, content) };
        }

        static JToken Report(Call call, string kind, JObject input)
        {
            var user = call.User;
            var text = Json.Str(input?["text"]);
            var entity = Json.Str(input?["entityId"]) ?? Json.Str(input?["commentId"]) ?? Json.Str(input?["contentId"]);
            if (string.IsNullOrWhiteSpace(text) || entity == null)
            {
                throw new GraphQLFault(400, "The report needs a text");
            }
            var report = call.Store.Add(Reports, new JObject
            {
                ["siteId"] = Site(call), ["kind"] = kind, ["entityId"] = entity, ["contentId"] = kind == "content" ? entity : null,
                ["text"] = text, ["userId"] = user["id"], ["status"] = "PENDING"
            });
            return report;
        }

        // content(content: {structureId, version{title, contentFields}}): a form the user sends (Changemaker/ZCH terms;
        // their Version and fields come capitalised).
        static JToken AddForm(Call call, JObject input)
        {
            var user = call.User;
            var structure = Json.Str(input?["structureId"]) ?? throw new GraphQLFault("Argument \"structureId\" is required.");
            var fields = new JObject();
            var version = input["version"] as JObject;
            foreach (var f in (version?.GetValue("contentFields", StringComparison.OrdinalIgnoreCase) as JArray ?? new JArray()).OfType<JObject>())
            {
                fields[Json.Str(f.GetValue("path", StringComparison.OrdinalIgnoreCase)) ?? "value"] = new JArray(Values(f.GetValue("value", StringComparison.OrdinalIgnoreCase)));
            }
            var form = call.Store.Add(Contents, new JObject
            {
                ["siteId"] = Site(call), ["structureId"] = structure, ["structureType"] = "FORM", ["authorId"] = user["id"],
                ["publishDate"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture),
                ["title"] = version?.GetValue("title", StringComparison.OrdinalIgnoreCase), ["fields"] = fields
            });
            return Expand(call, form);
        }

        // ---- helpers ----

        static IEnumerable<string> Values(JToken token) => token switch
        {
            null => Enumerable.Empty<string>(),
            JArray array => array.Where(v => !Json.IsNull(v)).Select(Json.Str),
            _ when Json.IsNull(token) => Enumerable.Empty<string>(),
            _ => new[] { Json.Str(token) }
        };

        static double Kilometres(double lat1, double lng1, double lat2, double lng2)
        {
            double Rad(double d) => d * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lng2 - lng1) / 2), 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
