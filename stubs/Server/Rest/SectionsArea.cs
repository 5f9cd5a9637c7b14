// Stand-in for the app's back-ends: the Liferay JSON-WS calls of the INET sections (006 with 012: Articles,
// Landing/InLanding, Infographic and documents, custom templates, facilities, Moreless, Solidarity, video
// articles, Search). Seeds: data/sections-*.json.
// - The portal's article index is one: at start the items of data/sections-articles.json join the store
//   collection "articles", the one LiferayArea's get-articles-list (brarovojournalarticlesindex) answers from.
// - brarovojournalarticles/get-article: any article by articleId (infographic, custom template, facility,
//   video, solidarity intro...), in the request's language (to a caller not signed in as well when the article says
//   "guest": true: the app's configuration in data/articles.json); get-article-paginated-comments: the same with the
//   caller's rating (haVotado, totalScore) and the comment count.
// - brarovojournalarticles/get-articles-list (documents): the articles of classTypeId/tagId/categoryId
//   (0: any), items start..end-1.
// - Comments (collection sections-comments): brarovojournalarticlesindex/get-paginated-comments pages by
//   cursorMark ("*" = first; the cursor is the next offset) numElementos comments of resourcePrimKey (or the
//   answers of messageId) and adds one more item carrying only the next cursor, as the portal does; each
//   comment holds its first numElementosRespuesta answers (existenRegistros: more exist).
//   add-comentario-articulo adds a comment (an answer with messageId); an empty body is a 400.
//   mbmessage/delete-discussion-message removes a message of the caller (403 for another's) and its answers.
//   A comment's screenname is its writer's employee id (the app's screen name).
//   reportar-comentario-articulo keeps the report (collection sections-reports).
// - brarovoratings get-article-ratings / update-article-rating: the article's "voters" (user names).
// - brarovojournalarticles/get-landing: the landing of data/sections-inlandings.json by articleId, with its
//   pills (the landings of "pillIds" in "articles").
// - brarovobuscador/buscar-categoria: tipoResultadoStr PERSONAS (sections-people), TIENDAS_Y_CENTROS
//   (sections-stores) or NOTICIAS (the index's articles), every word of texto found, page cur (1-based) of delta;
//   buscar-todos: the first page of each.
// - /documents/sections/{name}: the documents of data/sections-documents.json (downloads of Moreless, documents);
//   the GraphQL sites' media address (/inetgeco/1/media/documents/sections/{name}) is BoostTheChangeArea's route.
// GraphQL: the content sites boards and journal are answered by SectionContentsArea (see Resolvers below).

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed class SectionsArea : IArea
    {
        private const string Journal = LiferayArea.Base + "/inet-apimobile-web-portlet.brarovojournalarticles";
        private const string Index = LiferayArea.Base + "/inet-apimobile-web-portlet.brarovojournalarticlesindex";
        private const string Ratings = LiferayArea.Base + "/inet-apimobile-web-portlet.brarovoratings";
        private const string Finder = LiferayArea.Base + "/inet-apimobile-web-portlet.brarovobuscador";
        private const string Comments = "sections-comments";

        // The content GraphQL sites of these sections (header siteId) are answered by SectionContentsArea's content resolvers:
        // their contents, categories and comments are seeded in data/sections-contents.json, -categories.json and
        // -gql-comments.json and join SectionContentsArea's collections at start. Boards also asks the site's category tree
        // (categories with their subcategories).
        public static readonly string[] ContentSites = { "boards", "journal" };

        public void Resolvers(Schema schema)
        {
            SectionContentsArea.Sites.UnionWith(ContentSites);
            schema.Queries.TryGetValue("categories", out var next);
            schema.Query("categories", call =>
            {
                var site = call.Caller.Http?.Request.Headers["siteId"].ToString();
                if (!ContentSites.Contains(site))
                {
                    return next != null ? next(call) : call.Default();
                }
                var own = call.Store.Collection(SectionContentsArea.Categories).OfType<JObject>().Where(c => Json.Str(c["siteId"]) == site).ToList();
                return call.List(own.Where(c => Json.IsNull(c["parentId"])).Select(c =>
                {
                    var copy = (JObject)c.DeepClone();
                    copy["subcategories"] = new JArray(own.Where(s => Json.Same(s["parentId"], c["id"])).Select(s => s.DeepClone()));
                    return copy;
                }));
            });

            // Journal's search adds " AND terms: 'text'" to the structure clause of contentsAdvancedSearch: the contents
            // of those structures whose texts hold every word, then paged.
            schema.Queries.TryGetValue("contentsAdvancedSearch", out var advanced);
            schema.Query("contentsAdvancedSearch", call =>
            {
                var query = call.Str("query") ?? "";
                var terms = System.Text.RegularExpressions.Regex.Match(query, @"\s+AND\s+terms\s*:\s*'((?:[^'\\]|\\.)*)'");
                if (call.Caller.Http?.Request.Headers["siteId"].ToString() != "journal" || !terms.Success || advanced == null)
                {
                    return advanced != null ? advanced(call) : call.Default();
                }
                var paging = new JObject { ["count"] = call.Args["count"], ["offset"] = call.Args["offset"] };
                call.Args.Remove("count");
                call.Args.Remove("offset");
                call.Args["query"] = query.Remove(terms.Index, terms.Length);
                var all = advanced(call);
                var text = System.Text.RegularExpressions.Regex.Unescape(terms.Groups[1].Value);
                var found = ((all as JObject)?["nodes"] as JArray ?? all as JArray ?? new JArray()).Where(c => Lists.TextMatches(c["contentVersionScope"], text)).ToList();
                return Lists.Shape(Lists.Query(found, paging), all is JObject);
            });
        }

        public void Endpoints(IEndpointRouteBuilder app)
        {
            var seed = app.ServiceProvider.GetRequiredService<Store>();
            foreach (var (mine, theirs) in new[] { ("sections-articles", "articles"), ("sections-contents", SectionContentsArea.Contents), ("sections-categories", SectionContentsArea.Categories), ("sections-gql-comments", SectionContentsArea.Comments) })
            {
                foreach (var item in seed.Collection(mine).ToList())
                {
                    seed.Collection(theirs).Add(item.DeepClone());
                }
            }

            Documents(app);

            Get(app, Journal + "/get-article", (http, args, user) =>
            {
                var article = Article(http, args);
                if (user == null && Json.Bool(article["guest"]) != true)
                {
                    http.Caller().RequireUser();
                }
                return Localized(article, Json.Str(args["language"]));
            }, guest: true);

            Get(app, Journal + "/get-article-paginated-comments", (http, args, user) =>
            {
                var article = Article(http, args);
                var copy = Localized(article, Json.Str(args["language"]));
                Rate(copy, article, user);
                copy["numero_comentarios"] = http.Store().Collection(Comments).OfType<JObject>().Count(c => Json.Same(c["resourcePrimKey"], article["resourcePrimKey"]));
                return copy;
            });

            Get(app, Journal + "/get-articles-list", (http, args, user) =>
            {
                var language = Json.Str(args["language"]);
                var items = http.Store().Collection("articles").OfType<JObject>()
                    .Where(a => Json.Str(a["classTypeId"]) == Json.Str(args["classTypeId"]))
                    .Where(a => Any(args["tagId"]) || Lists.Matches(a, "tagId", args["tagId"]))
                    .Where(a => Any(args["categoryId"]) || Lists.Matches(a, "categoryId", args["categoryId"]))
                    .ToList();
                return new JArray(Page(items, args["start"], args["end"]).Select(a => Localized(a, language)));
            });

            Get(app, Index + "/get-paginated-comments", (http, args, user) =>
            {
                var all = http.Store().Collection(Comments).OfType<JObject>()
                    .Where(c => Json.Same(c["resourcePrimKey"], args["resourcePrimKey"]))
                    .ToList();
                var parent = Json.Long(args["messageId"]) ?? 0;
                var messages = all.Where(c => (Json.Long(c["parentMessageId"]) ?? 0) == parent)
                    .OrderByDescending(c => Json.Long(c["createDate"]) ?? 0)
                    .ToList();
                var from = Math.Min(Cursor(args["cursorMark"]), messages.Count);
                var size = Json.Int(args["numElementos"]) ?? messages.Count;
                var page = new JArray();
                foreach (var message in messages.Skip(from).Take(size))
                {
                    var copy = (JObject)message.DeepClone();
                    if (parent == 0)
                    {
                        var answers = all.Where(a => Json.Same(a["parentMessageId"], message["messageId"]))
                            .OrderByDescending(a => Json.Long(a["createDate"]) ?? 0)
                            .ToList();
                        var shown = Json.Int(args["numElementosRespuesta"]) ?? answers.Count;
                        copy["responseList"] = new JArray(answers.Take(shown).Select(a => a.DeepClone()));
                        copy["existenRegistros"] = answers.Count > shown;
                        copy["nextCursorMarkObject"] = Math.Min(shown, answers.Count).ToString();
                    }
                    page.Add(copy);
                }
                var next = Math.Min(from + size, messages.Count);
                page.Add(new JObject { ["nextCursorMarkObject"] = next.ToString(), ["existenRegistros"] = next < messages.Count });
                return page;
            });

            Get(app, Journal + "/add-comentario-articulo", (http, args, user) =>
            {
                var body = Json.Str(args["body"]);
                if (string.IsNullOrWhiteSpace(body))
                {
                    throw new LiferayFault(StatusCodes.Status400BadRequest, "The comment has no text.");
                }
                var store = http.Store();
                var parent = Json.Long(args["messageId"]) ?? 0;
                if (parent != 0 && store.Find(Comments, "messageId", parent) == null)
                {
                    throw new LiferayFault(StatusCodes.Status404NotFound, $"No MBMessage exists with the primary key {parent}");
                }
                var now = DateTimeOffset.UtcNow;
                var id = Json.Long(store.NextId(Comments)) ?? 1;
                var comment = new JObject
                {
                    ["id"] = id,
                    ["messageId"] = 90000 + id,
                    ["parentMessageId"] = parent,
                    ["resourcePrimKey"] = Json.Long(args["resourcePrimKey"]) ?? 0,
                    ["msgBody"] = body,
                    ["userId"] = Json.Long(user["id"]) ?? 0,
                    ["userName"] = $"{Json.Str(user["firstName"])} {Json.Str(user["lastName"])}".Trim(),
                    ["screenname"] = Json.Str(user["employeeId"]),
                    ["urlFoto"] = Json.Str((user["photoMedia"] as JObject)?["url"]),
                    ["createDate"] = now.ToUnixTimeMilliseconds(),
                    ["createDateFormatted"] = now.ToString("dd/MM/yyyy HH:mm")
                };
                store.Add(Comments, comment);
                return comment;
            });

            Get(app, LiferayArea.Base + "/mbmessage/delete-discussion-message", (http, args, user) =>
            {
                var store = http.Store();
                var message = store.Find(Comments, "messageId", Json.Long(args["messageId"]) ?? 0)
                    ?? throw new LiferayFault(StatusCodes.Status404NotFound, $"No MBMessage exists with the primary key {Json.Str(args["messageId"])}");
                if (Json.Str(message["screenname"]) != Json.Str(user["employeeId"]))
                {
                    throw new LiferayFault(StatusCodes.Status403Forbidden, "You do not have permission to delete this message.");
                }
                foreach (var answer in store.Collection(Comments).OfType<JObject>().Where(a => Json.Same(a["parentMessageId"], message["messageId"])).ToList())
                {
                    answer.Remove();
                }
                message.Remove();
                return message;
            });

            Get(app, Journal + "/reportar-comentario-articulo", (http, args, user) =>
            {
                var store = http.Store();
                if (store.Find(Comments, "messageId", Json.Long(args["messageId"]) ?? 0) == null)
                {
                    throw new LiferayFault(StatusCodes.Status404NotFound, $"No MBMessage exists with the primary key {Json.Str(args["messageId"])}");
                }
                store.Add("sections-reports", new JObject
                {
                    ["articleId"] = args["articleId"],
                    ["messageId"] = args["messageId"],
                    ["reason"] = args["motivoReporte"],
                    ["user"] = user["username"]
                });
                return new JValue(true);
            });

            Get(app, Ratings + "/get-article-ratings", (http, args, user) => Rate(new JObject(), Article(http, args), user));

            Get(app, Ratings + "/update-article-rating", (http, args, user) =>
            {
                var article = Article(http, args);
                if (!(article["voters"] is JArray voters))
                {
                    article["voters"] = voters = new JArray();
                }
                var name = Json.Str(user["username"]);
                var mine = voters.FirstOrDefault(v => Json.Str(v) == name);
                if (Json.Bool(args["increase"]) == true && mine == null)
                {
                    voters.Add(name);
                }
                else if (Json.Bool(args["increase"]) == false)
                {
                    mine?.Remove();
                }
                return Rate(new JObject(), article, user);
            });

            Get(app, Journal + "/get-landing", (http, args, user) =>
            {
                var store = http.Store();
                var language = Json.Str(args["language"]);
                var landing = store.Find("sections-inlandings", Json.Str(args["articleId"]))
                    ?? throw new LiferayFault(StatusCodes.Status404NotFound, $"No JournalArticle exists with the key {Json.Str(args["articleId"])}");
                var pills = (landing["pillIds"] as JArray ?? new JArray())
                    .Select(id => store.Find("articles", id))
                    .Where(p => p != null)
                    .Select(p => Localized(p, language));
                var data = Localized(landing, language);
                data.Remove("pillIds");
                return new JObject { ["pills"] = new JArray(pills), ["landing"] = data };
            });

            Get(app, Finder + "/buscar-categoria", (http, args, user) =>
                Search(http.Store(), Json.Str(args["tipoResultadoStr"]), Json.Str(args["texto"]), Json.Int(args["cur"]) ?? 1, Json.Int(args["delta"]) ?? 10));

            Get(app, Finder + "/buscar-todos", (http, args, user) =>
            {
                var text = Json.Str(args["texto"]);
                var result = new JObject();
                foreach (var type in new[] { "PERSONAS", "TIENDAS_Y_CENTROS", "NOTICIAS" })
                {
                    result[type] = Search(http.Store(), type, text, 1, 10);
                }
                return result;
            });
        }

        // The portal's document library (collection sections-documents: {path, mimetype, text}): the file as an attachment.
        private static void Documents(IEndpointRouteBuilder app)
        {
            app.MapGet("/documents/sections/{name}", (HttpContext http, string name) =>
            {
                http.Caller().RequireUser();
                var document = http.Store().Find("sections-documents", "path", "/documents/sections/" + name);
                if (document == null)
                {
                    return Results.NotFound();
                }
                return Results.File(System.Text.Encoding.UTF8.GetBytes(Json.Str(document["text"]) ?? ""), Json.Str(document["mimetype"]) ?? "application/octet-stream", name);
            });
        }

        // A Liferay error: the status with {"code", "message"} (012 BaseLiferayService reads it as ResponseLiferayError).
        private sealed class LiferayFault : Exception
        {
            public LiferayFault(int status, string message) : base(message)
            {
                Status = status;
            }

            public int Status { get; }
        }

        // With guest, a caller not signed in is answered too (its user is null).
        private static void Get(IEndpointRouteBuilder app, string path, Func<HttpContext, JObject, JObject, JToken> answer, bool guest = false)
        {
            app.MapGet(path, async (HttpContext http) =>
            {
                var user = guest ? http.Caller().User : http.Caller().RequireUser();
                var args = await Rest.Args(http);
                // Parameter names are matched ignoring the case of their first letter (012 FacilityDetailFilter sends "ArticleId").
                foreach (var property in args.Properties().Where(p => char.IsUpper(p.Name[0])).ToList())
                {
                    args[char.ToLowerInvariant(property.Name[0]) + property.Name.Substring(1)] ??= property.Value;
                }
                try
                {
                    return Rest.Json(answer(http, args, user));
                }
                catch (LiferayFault e)
                {
                    return Rest.Json(new JObject { ["code"] = e.Status.ToString(), ["message"] = e.Message }, e.Status);
                }
            });
        }

        private static JObject Article(HttpContext http, JObject args) =>
            http.Store().Find("articles", Json.Str(args["articleId"]))
            ?? throw new LiferayFault(StatusCodes.Status404NotFound, $"No JournalArticle exists with the key {Json.Str(args["articleId"])}");

        // The caller's rating of the article: {id, haVotado, totalScore}, written into target.
        private static JObject Rate(JObject target, JObject article, JObject user)
        {
            var voters = (article["voters"] as JArray ?? new JArray()).Select(Json.Str).ToList();
            target["id"] = article["id"];
            target["haVotado"] = voters.Contains(Json.Str(user["username"]));
            target["totalScore"] = voters.Count;
            return target;
        }

        // An absent filter, 0 or "" admits every article.
        private static bool Any(JToken value) => Json.IsNull(value) || Json.Str(value) == "" || Json.Str(value) == "0";

        private static int Cursor(JToken mark) => int.TryParse(Json.Str(mark), out var n) && n > 0 ? n : 0;

        private static IEnumerable<JObject> Page(List<JObject> items, JToken start, JToken end)
        {
            var from = (int)Math.Clamp(Json.Long(start) ?? 0, 0, items.Count);
            var to = (int)Math.Clamp(Json.Long(end) ?? items.Count, from, items.Count);
            return items.GetRange(from, to - from);
        }

        private static JObject Search(Store store, string type, string text, int page, int delta)
        {
            IEnumerable<JToken> found = type switch
            {
                "PERSONAS" => store.Collection("sections-people"),
                "TIENDAS_Y_CENTROS" => store.Collection("sections-stores"),
                "NOTICIAS" => store.Collection("articles").OfType<JObject>()
                    .Where(a => !Json.IsNull(a["titulo"]))
                    .Select(a => new JObject
                    {
                        ["articleId"] = Json.Str(a["id"]),
                        ["titulo"] = a["titulo"],
                        ["resumen"] = a["entradilla"],
                        ["createDate"] = a["date"],
                        ["type"] = "NOTICIAS",
                        ["urlImagen"] = (a["imagen-portada"] as JArray)?.FirstOrDefault() ?? a["imagen-portada"]
                    }),
                _ => throw new LiferayFault(StatusCodes.Status400BadRequest, $"Unknown result type {type}")
            };
            var all = found.Where(item => string.IsNullOrWhiteSpace(text) || Lists.TextMatches(item, text)).ToList();
            var size = Math.Max(delta, 1);
            var current = Math.Max(page, 1);
            return new JObject
            {
                ["total"] = all.Count,
                ["delta"] = size,
                ["currentPage"] = current,
                ["documentos"] = new JArray(all.Skip((current - 1) * size).Take(size))
            };
        }

        // The article in the request's language: texts kept as {"es": ..., "en": ...} give the one of that language.
        private static JObject Localized(JObject article, string language)
        {
            var copy = (JObject)article.DeepClone();
            foreach (var field in new[] { "countries", "languages", "voters" })
            {
                copy.Remove(field);
            }
            var code = language ?? "";
            foreach (var property in copy.Properties().Where(p => p.Value is JObject texts && texts.Properties().Any() && texts.Properties().All(t => t.Name.Length == 2)).ToList())
            {
                var texts = (JObject)property.Value;
                property.Value = texts[code] ?? texts[code.Split('_', '-')[0]] ?? texts.Properties().First().Value;
            }
            return copy;
        }
    }
}
