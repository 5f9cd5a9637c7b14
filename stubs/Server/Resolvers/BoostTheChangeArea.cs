// Stand-in for the app's back-ends: the BoostTheChange site (001/002) of the content GraphQL back-end, the calls
// that carry the header siteId: boostthechange on /inetgeco/1/graphql (other sites' calls go on to whatever
// answered them before). Contents of every structure of the site (categories, observations, summaries, ideas,
// projects, official responses, goals, onboarding, suggestions) are one collection, boostthechange-contents:
//   {id, structureId, author{...}, authorUsername, defaultLanguage, languages, publishDate, priority,
//    categoryIds[], tagIds[], title, fields[{__typename: ContentFieldText, path, value[]} |
//    {__typename: ContentFieldMedia, path, mediaIds[]} | ContentFieldSelector {selectedOptions} |
//    ContentFieldGroup {contentFields[[...]]}], translations{path: {locale: text}}}
// and are answered expanded (categories, tags, media, contentVersionScope) for the selection to project.
// Categories (boostthechange-categories: {id, name, parentId, priority, description, names{locale}}), tags
// (boostthechange-tags), the site (document boostthechange-site), countries and the configured ids (document
// boostthechange-config, the app's boostTheChange section) are seeded in data/boostthechange-*.json.
// Publishing with a photo is a GraphQL multipart request (operations, map, files): each file is kept in
// boostthechange-media and served back under /inetgeco/1/media/boostthechange/.

using System.Globalization;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed partial class BoostTheChangeArea : IArea
    {
        public const string Site = "boostthechange";
        public const string ContentsName = "boostthechange-contents";
        public const string CategoriesName = "boostthechange-categories";
        public const string TagsName = "boostthechange-tags";
        public const string MediaName = "boostthechange-media";
        const string MediaPath = "/inetgeco/1/media/boostthechange/";
        static readonly string[] ForbiddenWords = { "idiot", "stupid" };

        public void Resolvers(Schema schema)
        {
            foreach (var type in new[] { "ContentFieldText", "ContentFieldMedia", "ContentFieldSelector", "ContentFieldGroup", "ContentFieldHtml" })
            {
                schema.Implements(type, "IContentField");
            }
            Query(schema, "contents", call => Paged(call, Filter(call.Store, call.Arg("searchTerms") as JObject)));
            Query(schema, "countContents", call => Filter(call.Store, call.Arg("searchTerms") as JObject).Count());
            Query(schema, "content", call => Expand(call.Store, call.Store.Find(ContentsName, call.Required("id"))));
            Query(schema, "contentsAdvancedSearch", call => Paged(call, Search(call.Store, call.Str("query"))));
            Query(schema, "category", call => ExpandCategory(call.Store, call.Store.Find(CategoriesName, call.Required("id")), 1));
            Query(schema, "site", call => call.Store.Document("boostthechange-site"));
            Query(schema, "countries", call => call.Store.Collection("boostthechange-countries"));
            Mutation(schema, "content", call => Publish(call));
            Mutation(schema, "deleteContent", call => Delete(call));
            Mutation(schema, "contentAutoTranslation", call => Translate(call));

            // tags { observationsCount: appearances(tagSearchInput: {structureIds}) }: contents of those structures with the tag.
            schema.Fields.TryGetValue("appearances", out var nextField);
            schema.Field("appearances", call =>
            {
                if (Json.Str(call.Parent?["siteId"]) != Site)
                {
                    return nextField != null ? nextField(call) : call.Default();
                }
                var structures = (call.Arg("tagSearchInput")?["structureIds"] as JArray)?.Select(Json.Str).ToList();
                return Own(call.Store).Count(c => Has(c["tagIds"], Json.Str(call.Parent["id"])) && (structures == null || structures.Contains(Json.Str(c["structureId"]))));
            });
        }

        // Registers a root field of this site, handing other sites' calls to what was registered before.
        static void Query(Schema schema, string name, Func<Call, JToken> mine) => Chain(schema.Queries, name, mine, schema.Query);

        static void Mutation(Schema schema, string name, Func<Call, JToken> mine) => Chain(schema.Mutations, name, mine, schema.Mutation);

        static void Chain(Dictionary<string, Resolver> registered, string name, Func<Call, JToken> mine, Func<string, Resolver, Schema> register)
        {
            registered.TryGetValue(name, out var next);
            register(name, call => IsSite(call.Caller.Http) ? mine(call) : next != null ? next(call) : call.Default());
        }

        // The items paged and sorted by count, offset and sort only (the other arguments are this site's filters).
        static JToken Paged(Call call, IEnumerable<JObject> items)
        {
            var paging = new JObject(call.Args.Properties().Where(p => p.Name == "count" || p.Name == "offset" || p.Name == "sort").Select(p => new JProperty(p)));
            return Lists.Shape(Lists.Query(items, paging, call), call.Selects("nodes") || call.Selects("pageInfo"));
        }

        public static bool IsSite(HttpContext http) => http != null && http.Request.Headers["siteId"].ToString() == Site;

        public static JObject Config(Store store) => store.Document("boostthechange-config") as JObject ?? new JObject();

        public static string ConfigId(Store store, string key) => Json.Str(Config(store)[key]);

        public static IEnumerable<JObject> Own(Store store) => store.Collection(ContentsName).OfType<JObject>();

        static bool Has(JToken list, string id) => id != null && list is JArray array && array.Any(t => Json.Str(t) == id);

        static List<string> Strings(JToken token) =>
            token is JArray array ? array.Select(Json.Str).Where(s => !string.IsNullOrEmpty(s)).ToList()
            : Json.IsNull(token) || Json.Str(token) == "" ? new List<string>() : new List<string> { Json.Str(token) };

        // ---- reading ----

        // searchTerms {structureId | structureListId, tagIds (all of them), categoryId | categoryIds (any)}; empty values filter nothing.
        static IEnumerable<JObject> Filter(Store store, JObject terms)
        {
            terms ??= new JObject();
            var structures = Strings(terms["structureListId"]).Concat(Strings(terms["structureId"])).ToList();
            var tags = Strings(terms["tagIds"]);
            var categories = Strings(terms["categoryIds"]).Concat(Strings(terms["categoryId"])).ToList();
            return Own(store).Where(c =>
                (structures.Count == 0 || structures.Contains(Json.Str(c["structureId"]))) &&
                tags.All(t => Has(c["tagIds"], t)) &&
                (categories.Count == 0 || categories.Any(k => Has(c["categoryIds"], k))))
                .OrderByDescending(c => Json.Str(c["publishDate"]), StringComparer.Ordinal)
                .Select(c => Expand(store, c));
        }

        // The advanced search language of 002 (BCSearchRequest, InspiredObservationsRequest):
        // (structureId: 'a' AND tagId: 'b') OR ... AND categoryId: 'c' AND terms: 'words'.
        static IEnumerable<JObject> Search(Store store, string query)
        {
            var parser = new QueryParser(query ?? "");
            var condition = string.IsNullOrWhiteSpace(query) ? (_ => true) : parser.Parse(store);
            return Own(store).Where(condition)
                .OrderByDescending(c => Json.Str(c["publishDate"]), StringComparer.Ordinal)
                .Select(c => Expand(store, c));
        }

        // The content as the GraphQL back-end answers it.
        public static JObject Expand(Store store, JObject content)
        {
            if (content == null)
            {
                return null;
            }
            var expanded = new JObject
            {
                ["__typename"] = "Content",
                ["id"] = content["id"],
                ["siteId"] = Site,
                ["structureId"] = content["structureId"],
                ["author"] = content["author"]?.DeepClone(),
                ["defaultLanguage"] = content["defaultLanguage"],
                ["languages"] = content["languages"]?.DeepClone() ?? new JArray(content["defaultLanguage"]),
                ["publishDate"] = content["publishDate"],
                ["createDate"] = content["createDate"] ?? content["publishDate"],
                ["priority"] = content["priority"],
                ["status"] = content["status"] ?? "PUBLISHED",
                ["categoriesId"] = content["categoryIds"]?.DeepClone() ?? new JArray(),
                ["categories"] = new JArray(Strings(content["categoryIds"]).Select(id => ExpandCategory(store, store.Find(CategoriesName, id), 1)).Where(c => c != null)),
                ["tags"] = new JArray(Strings(content["tagIds"]).Select(id => Tag(store, id))),
                ["contentVersionScope"] = new JObject
                {
                    ["id"] = content["id"],
                    ["title"] = content["title"],
                    ["contentFields"] = new JArray((content["fields"] as JArray ?? new JArray()).OfType<JObject>().Select(f => ExpandField(store, f)))
                }
            };
            return expanded;
        }

        static JObject ExpandField(Store store, JObject field)
        {
            var expanded = (JObject)field.DeepClone();
            expanded["__typename"] ??= "ContentFieldText";
            if (expanded["mediaIds"] is JArray ids)
            {
                expanded.Remove("mediaIds");
                expanded["media"] = new JArray(ids.Select(id => Media(store, Json.Str(id))));
            }
            if (expanded["contentFields"] is JArray groups)
            {
                expanded["contentFields"] = new JArray(groups.Select(g => new JArray((g as JArray ?? new JArray()).OfType<JObject>().Select(f => ExpandField(store, f)))));
            }
            return expanded;
        }

        // A media of the site; one not uploaded (a seeded picture) is drawn when asked for.
        public static JObject Media(Store store, string id)
        {
            var media = store.Find(MediaName, id);
            var mimetype = Json.Str(media?["mimetype"]) ?? "image/png";
            var url = MediaPath.Substring("/inetgeco/1/media".Length) + id + Extension(mimetype);
            return new JObject
            {
                ["__typename"] = mimetype.StartsWith("video/") ? "Video" : "Image",
                ["id"] = id,
                ["url"] = url,
                ["path"] = url,
                ["width"] = Json.Int(media?["width"]) ?? 640,
                ["height"] = Json.Int(media?["height"]) ?? 480,
                ["mediaVersions"] = new JArray(new JObject { ["mimetype"] = mimetype, ["version"] = 1, ["diskstore"] = "local", ["createDate"] = media?["createDate"] })
            };
        }

        static string Extension(string mimetype) => mimetype switch
        {
            "image/jpeg" => ".jpg",
            "image/gif" => ".gif",
            "video/mp4" => ".mp4",
            _ => ".png"
        };

        public static JObject Tag(Store store, string id)
        {
            var tag = store.Find(TagsName, id);
            return new JObject { ["id"] = id, ["name"] = tag?["name"] ?? id, ["siteId"] = Site };
        }

        // A category with its subcategories (depth levels below it), names in every locale.
        public static JObject ExpandCategory(Store store, JObject category, int depth)
        {
            if (category == null)
            {
                return null;
            }
            var id = Json.Str(category["id"]);
            var children = store.Collection(CategoriesName).OfType<JObject>().Where(c => Json.Str(c["parentId"]) == id).ToList();
            var names = category["names"] as JObject ?? new JObject();
            var expanded = new JObject
            {
                ["id"] = id,
                ["name"] = category["name"],
                ["parentId"] = category["parentId"] ?? "0",
                ["priority"] = category["priority"],
                ["description"] = category["description"],
                ["countSubcategories"] = children.Count,
                ["nameTranslatable"] = new JObject
                {
                    ["defaultLocale"] = "en_US",
                    ["value"] = new JArray(names.Properties().Select(p => new JObject { ["key"] = p.Name, ["value"] = p.Value }))
                },
                ["options"] = category["options"]?.DeepClone() ?? new JArray()
            };
            if (depth > 0)
            {
                expanded["subcategories"] = new JArray(children.Select(c => ExpandCategory(store, c, depth - 1)));
            }
            return expanded;
        }

        // ---- writing ----

        // content(content: ContentInput): a new content of the site, or an edit of one of the caller's (id given).
        static JToken Publish(Call call)
        {
            var user = call.User;
            var input = call.Arg("content") as JObject ?? throw new GraphQLFault("Argument \"content\" is required.");
            var version = Prop(input, "version") ?? Prop(input, "versions") as JObject;
            var fields = (Prop(version, "contentFields") as JArray ?? new JArray()).OfType<JObject>().ToList();
            var texts = fields.SelectMany(f => Strings(Prop(f, "value"))).Concat(new[] { Json.Str(Prop(version, "title")) ?? "" });
            if (texts.Any(t => ForbiddenWords.Any(w => t.Contains(w, StringComparison.OrdinalIgnoreCase))))
            {
                throw new GraphQLFault(1200, "The content contains forbidden words");
            }
            var store = call.Store;
            var structureId = Json.Str(Prop(input, "structureId")) ?? throw new GraphQLFault("structureId is required.");
            var id = Json.Str(Prop(input, "id"));
            JObject content;
            if (id != null)
            {
                content = store.Find(ContentsName, id) ?? throw new GraphQLFault(404, "Content not found");
                if (Json.Str(content["authorUsername"]) != Json.Str(user["username"]))
                {
                    throw new GraphQLFault(403, "Only the author can edit this content");
                }
            }
            else
            {
                content = store.Add(ContentsName, new JObject
                {
                    ["id"] = store.NextId(ContentsName),
                    ["author"] = Author(user),
                    ["authorUsername"] = user["username"],
                    ["publishDate"] = Now()
                });
            }
            var language = Json.Str(Prop(input, "defaultLanguage")) ?? Json.Str(Prop(version, "language")) ?? "en_US";
            content["structureId"] = structureId;
            content["status"] = Json.Str(Prop(input, "status")) ?? "PUBLISHED";
            content["defaultLanguage"] = language;
            content["languages"] = new JArray(language);
            content["title"] = Prop(version, "title");
            content["categoryIds"] = new JArray(Strings(Prop(input, "categoriesId")));
            var tags = Strings(Prop(input, "tags")).Concat(Strings(Prop(input, "tagsId"))).Distinct().ToList();
            if (id == null && structureId == ConfigId(store, "observationStructureId") && tags.Count == 0)
            {
                // A first observation opens a group: its uuid tag, and the main tag of the group.
                var uuid = Guid.NewGuid().ToString();
                store.Add(TagsName, new JObject { ["id"] = Site + "." + uuid, ["name"] = uuid });
                tags.Add(ConfigId(store, "tagmain"));
                tags.Add(Site + "." + uuid);
            }
            content["tagIds"] = new JArray(tags);
            var kept = content["fields"] as JArray ?? new JArray();
            content["fields"] = new JArray(fields.Select(f => StoredField(f, kept)));
            content["translations"] = new JObject();
            if (id == null)
            {
                Notifications.ContentAdded(store, content);
            }
            return Expand(store, content);
        }

        // A field of the ContentInput as kept: text values, or the media uploaded for it (MediaInfo.Id = the media id).
        static JObject StoredField(JObject input, JArray kept)
        {
            var path = Json.Str(Prop(input, "path"));
            if (Json.Str(Prop(input, "inputType")) == "MEDIA" || Prop(input, "mediaInfo") != null)
            {
                var mediaId = Json.Str(Prop(Prop(input, "mediaInfo"), "id"));
                var old = kept.OfType<JObject>().FirstOrDefault(f => Json.Str(f["path"]) == path);
                var ids = mediaId != null && !mediaId.StartsWith("variables.") ? new JArray(mediaId) : old?["mediaIds"]?.DeepClone() ?? new JArray();
                return new JObject { ["__typename"] = "ContentFieldMedia", ["path"] = path, ["mediaIds"] = ids };
            }
            return new JObject { ["__typename"] = "ContentFieldText", ["path"] = path, ["value"] = new JArray(Strings(Prop(input, "value"))) };
        }

        // deleteContent(contentId): true when the caller's content was removed.
        static JToken Delete(Call call)
        {
            var user = call.User;
            var content = call.Store.Find(ContentsName, call.Required("contentId"));
            if (content == null)
            {
                return false;
            }
            if (Json.Str(content["authorUsername"]) != Json.Str(user["username"]))
            {
                throw new GraphQLFault(403, "Only the author can delete this content");
            }
            content.Remove();
            return true;
        }

        // contentAutoTranslation(contentId, targetLang, path[]): [{path, translation: [{value: [{key, value}]}]}],
        // from the content's kept translations, else its own text when it is already in that language.
        static JToken Translate(Call call)
        {
            var content = call.Store.Find(ContentsName, call.Required("contentId")) ?? throw new GraphQLFault(404, "Content not found");
            var target = call.Required("targetLang");
            var result = new JArray();
            foreach (var path in Strings(call.Arg("path")))
            {
                var field = (content["fields"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(f => Json.Str(f["path"]) == path);
                var kept = content["translations"]?[path]?[target] ?? content["translations"]?[path]?[target.Split('_')[0]];
                var values = kept is JArray list ? list.Select(Json.Str).ToList()
                    : kept != null ? new List<string> { Json.Str(kept) }
                    : Json.Str(content["defaultLanguage"])?.Split('_')[0] == target.Split('_')[0] ? Strings(field?["value"]) : new List<string>();
                result.Add(new JObject
                {
                    ["path"] = path,
                    ["translation"] = new JArray(values.Select(v => new JObject { ["value"] = new JArray(new JObject { ["key"] = target, ["value"] = v }) }))
                });
            }
            return result;
        }

        // The author of a content, from the signed-in user's record.
        public static JObject Author(JObject user) => new JObject
        {
            ["id"] = user["id"],
            ["username"] = user["username"],
            ["firstName"] = user["firstName"],
            ["middleName"] = user["middleName"],
            ["lastName"] = user["lastName"],
            ["employeeId"] = user["employeeId"],
            ["countryList"] = new JArray((user["countryList"] as JArray ?? new JArray()).Select(c => new JObject { ["name"] = c["name"], ["countryId"] = c["countryId"] })),
            ["workCenterIdList"] = new JArray(user["workCenterId"]),
            ["businessUnitIdList"] = new JArray(user["businessUnitId"]),
            ["businessUnitName"] = user["businessUnit"]?["name"],
            ["organizationalUnitsList"] = new JArray((user["organizationalUnits"] as JArray ?? new JArray()).Select(o => new JObject { ["name"] = o["nameEng"] })),
            ["photoMedia"] = user["photoMedia"]
        };

        public static string Now() => DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture);

        // A property of an input object whatever the case of its name (the app sends Path, Value, ContentFields...).
        static JToken Prop(JToken token, string name) =>
            token is JObject o ? o.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))?.Value : null;

        // ---- multipart publishing and media ----

        void MediaEndpoints(IEndpointRouteBuilder app)
        {
            // GraphQL multipart request (operations + map + files), for every site: the files are kept and their ids put
            // at the mapped paths, then the operation runs as any GraphQL request.
            app.MapPost(InetGecoArea.GraphQLPath, async (HttpContext http) =>
            {
                var form = await http.Request.ReadFormAsync();
                var store = http.Store();
                // Any site's upload is kept in "<site>-media" (this site's: boostthechange-media).
                var site = http.Request.Headers["siteId"].ToString();
                var mediaName = (site == "" ? "inetgeco" : site) + "-media";
                var operations = Json.Parse(form["operations"].ToString()) as JObject ?? new JObject();
                var map = Json.Parse(form["map"].ToString()) as JObject ?? new JObject();
                foreach (var file in form.Files)
                {
                    using var stream = new MemoryStream();
                    await file.CopyToAsync(stream);
                    var media = store.Add(mediaName, new JObject
                    {
                        ["id"] = "upload-" + (store.Collection(mediaName).Count + 1),
                        ["mimetype"] = file.ContentType ?? "image/jpeg",
                        ["fileName"] = file.FileName,
                        ["createDate"] = Now(),
                        ["data"] = Convert.ToBase64String(stream.ToArray())
                    });
                    foreach (var path in Strings(map[file.Name]))
                    {
                        SetAt(operations, path, media["id"]);
                    }
                }
                var caller = http.Caller();
                if (caller.Invalid)
                {
                    throw new UnauthorizedException();
                }
                var schema = http.RequestServices.GetRequiredService<Schema>();
                return Rest.Json(Executor.Run(schema, store, caller, Json.Str(operations["query"]), Json.Str(operations["operationName"]), operations["variables"]));
            }).Accepts<IFormFile>("multipart/form-data").WithOrder(-1);

            app.MapGet(MediaPath + "{file}", (HttpContext http, string file) =>
            {
                var id = Path.GetFileNameWithoutExtension(file);
                var media = http.Store().Find(MediaName, id);
                var data = Json.Str(media?["data"]);
                return data != null
                    ? Results.Bytes(Convert.FromBase64String(data), Json.Str(media["mimetype"]))
                    : Results.Bytes(Png.Solid(id), "image/png");
            });

            // The sites' documents: those of the document library (data/sections-documents.json, e.g. the sections'),
            // else the ones named by the configuration: home animations (an empty Lottie scene) and pictures.
            app.MapGet("/inetgeco/1/media/documents/{folder}/{file}", (HttpContext http, string folder, string file) => http.Store().Find("sections-documents", "path", $"/documents/{folder}/{file}") is JObject document
                ? Results.File(Encoding.UTF8.GetBytes(Json.Str(document["text"]) ?? ""), Json.Str(document["mimetype"]), file)
                : file.EndsWith(".json")
                ? Rest.Json(new JObject { ["v"] = "5.5.2", ["fr"] = 30, ["ip"] = 0, ["op"] = 60, ["w"] = 100, ["h"] = 100, ["nm"] = file, ["ddd"] = 0, ["assets"] = new JArray(), ["layers"] = new JArray() })
                : Results.Bytes(Png.Solid(file), "image/png"));
        }

        // Puts value at a dotted path ("variables.content.version.contentFields.1.mediaInfo.1.id"), names matched
        // whatever their case; an index into an object that is not a list stays on that object.
        static void SetAt(JObject root, string path, JToken value)
        {
            JToken current = root;
            var parts = path.Split('.');
            for (var i = 0; i < parts.Length - 1 && current != null; i++)
            {
                if (current is JArray array && int.TryParse(parts[i], out var index))
                {
                    current = index < array.Count ? array[index] : null;
                }
                else if (current is JObject o && !(int.TryParse(parts[i], out _) && Prop(o, parts[i]) == null))
                {
                    current = Prop(o, parts[i]);
                }
            }
            if (current is JObject target)
            {
                var last = target.Properties().FirstOrDefault(p => string.Equals(p.Name, parts[^1], StringComparison.OrdinalIgnoreCase));
                if (last != null)
                {
                    last.Value = value;
                }
                else
                {
                    target[parts[^1]] = value;
                }
            }
        }

        // ---- the advanced search query ----

        sealed class QueryParser
        {
            readonly string text;
            int at;

            public QueryParser(string text)
            {
                this.text = text;
            }

            public Func<JObject, bool> Parse(Store store)
            {
                var condition = Or(store);
                Skip();
                if (at < text.Length)
                {
                    throw new GraphQLFault($"Unexpected text in query at {at}: {text.Substring(at)}");
                }
                return condition;
            }

            Func<JObject, bool> Or(Store store)
            {
                var left = And(store);
                while (Word("OR"))
                {
                    var a = left;
                    var b = And(store);
                    left = c => a(c) || b(c);
                }
                return left;
            }

            Func<JObject, bool> And(Store store)
            {
                var left = Atom(store);
                while (Word("AND"))
                {
                    var a = left;
                    var b = Atom(store);
                    left = c => a(c) && b(c);
                }
                return left;
            }

            Func<JObject, bool> Atom(Store store)
            {
                Skip();
                if (at < text.Length && text[at] == '(')
                {
                    at++;
                    var inner = Or(store);
                    Skip();
                    if (at >= text.Length || text[at] != ')')
                    {
                        throw new GraphQLFault("Missing ) in query.");
                    }
                    at++;
                    return inner;
                }
                var start = at;
                while (at < text.Length && char.IsLetter(text[at]))
                {
                    at++;
                }
                var key = text.Substring(start, at - start);
                Skip();
                if (at >= text.Length || text[at] != ':')
                {
                    throw new GraphQLFault($"Expected key: 'value' in query at {start}.");
                }
                at++;
                var value = Quoted();
                return key switch
                {
                    "structureId" => c => Json.Str(c["structureId"]) == value,
                    "tagId" => c => Has(c["tagIds"], value),
                    "categoryId" => c => Has(c["categoryIds"], value),
                    "terms" => c => Lists.TextMatches(Texts(store, c), value),
                    _ => throw new GraphQLFault($"Unknown query key {key}.")
                };
            }

            string Quoted()
            {
                Skip();
                if (at >= text.Length || text[at] != '\'')
                {
                    throw new GraphQLFault("Expected a quoted value in query.");
                }
                var value = new StringBuilder();
                for (at++; at < text.Length && text[at] != '\''; at++)
                {
                    if (text[at] == '\\' && at + 1 < text.Length)
                    {
                        at++;
                    }
                    value.Append(text[at]);
                }
                at++;
                return value.ToString();
            }

            bool Word(string word)
            {
                Skip();
                if (string.Compare(text, at, word, 0, word.Length, StringComparison.Ordinal) == 0 && (at + word.Length >= text.Length || !char.IsLetter(text[at + word.Length])))
                {
                    at += word.Length;
                    return true;
                }
                return false;
            }

            void Skip()
            {
                while (at < text.Length && char.IsWhiteSpace(text[at]))
                {
                    at++;
                }
            }
        }

        // The texts a search looks in: the content's title and text fields, and its category names.
        static JArray Texts(Store store, JObject content) => new JArray(
            new[] { Json.Str(content["title"]) ?? "" }
            .Concat((content["fields"] as JArray ?? new JArray()).SelectMany(f => Strings(f["value"])))
            .Concat(Strings(content["categoryIds"]).Select(id => Json.Str(store.Find(CategoriesName, id)?["name"]) ?? "")));
    }

    // A picture for a media that holds no uploaded bytes: a small PNG of one colour, taken from its id.
    static class Png
    {
        public static byte[] Solid(string id)
        {
            var hash = id.Aggregate(17, (h, c) => h * 31 + c);
            byte r = (byte)(hash >> 16), g = (byte)(hash >> 8), b = (byte)hash;
            const int size = 16;
            var raw = new MemoryStream();
            for (var y = 0; y < size; y++)
            {
                raw.WriteByte(0);
                for (var x = 0; x < size; x++)
                {
                    raw.WriteByte(r);
                    raw.WriteByte(g);
                    raw.WriteByte(b);
                }
            }
            var packed = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, size, 0, 0, 0, size, 8, 2, 0, 0, 0 });
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            Write(png, (uint)data.Length);
            png.Write(typed);
            Write(png, Crc(typed));
        }

        static uint Crc(byte[] data)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var d in data)
            {
                crc ^= d;
                for (var k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            return ~crc;
        }

        static void Write(Stream s, uint v) => s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
    }
}
