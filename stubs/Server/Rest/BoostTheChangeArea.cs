// Stand-in for the app's back-ends: the BoostTheChange REST back-end (configuration boostTheChange.endpointBoostTheChange,
// paths under /api) and the image store of the evidences (boostTheChange.amandaBaseUrl: a signed address, then a PUT
// of the bytes). Answers from the site's store (see Resolvers/BoostTheChangeArea.cs): contents, categories, and
// boostthechange-participations {id, projectId, projectStatusId, title, description, language, categoryIds[],
// uniqueParticipation, status, startDate, endDate}, boostthechange-evidences {id, participationId, authorUsername,
// author{}, description, imageAssetId, language, categories[]}, boostthechange-notifications {username,
// notificationType, contentId, notificationContentId, read}, boostthechange-assets {id, mimetype, data} and the
// documents boostthechange-summary {summary}. The signed-in caller is "me".

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed partial class BoostTheChangeArea
    {
        /// <summary>
        /// Endpoints registers handlers that each take the shared Store from the request and turn
        /// its records into the JSON the app reads, through Item, Subcategory, Participation and
        /// Evidence, while Page applies the offset and size query values (0 and 20 when absent) to
        /// lists. An evidence image takes three calls in order: the signed-address POST adds an
        /// asset record with its declared length and returns an upload address, the PUT keeps the
        /// bytes only when their count equals that length, and the evidence POST or PUT then copies
        /// the asset id from image into imageAssetId. Notifications.ContentAdded writes the records
        /// that my-notifications returns and marks read, and that the counter counts while they are
        /// unread.
        /// </summary>
        const string ParticipationsName = "boostthechange-participations";
        const string EvidencesName = "boostthechange-evidences";
        const string AssetsName = "boostthechange-assets";

        public void Endpoints(IEndpointRouteBuilder app)
        {
            MediaEndpoints(app);

            // My contributions: my observations, newest first, optionally of one category.
            app.MapGet("/api/v2/user/my-activity", (HttpContext http) =>
            {
                var store = http.Store();
                var me = Json.Str(http.Caller().RequireUser()["username"]);
                var category = http.Request.Query["category"].ToString();
                var mine = Own(store).Where(c => Json.Str(c["authorUsername"]) == me && Json.Str(c["structureId"]) == ConfigId(store, "observationStructureId")
                        && (category == "" || Has(c["categoryIds"], category)))
                    .OrderByDescending(c => Json.Str(c["publishDate"]), StringComparer.Ordinal);
                return Rest.Json(new JArray(Page(http, mine).Select(c => Item(store, c))));
            });

            // My notifications (newest first); listing them marks them read.
            app.MapGet("/api/v3/user/my-notifications", (HttpContext http) =>
            {
                var store = http.Store();
                var me = Json.Str(http.Caller().RequireUser()["username"]);
                var category = http.Request.Query["category"].ToString();
                var list = store.Collection(Notifications.Name).OfType<JObject>()
                    .Where(n => Json.Str(n["username"]) == me)
                    .Select(n => (n, content: store.Find(ContentsName, n["contentId"])))
                    .Where(x => x.content != null && (category == "" || Has(x.content["categoryIds"], category)))
                    .Reverse().ToList();
                return Rest.Json(new JArray(Page(http, list).Select(x =>
                {
                    x.n["read"] = true;
                    return new JObject
                    {
                        ["contentId"] = x.content["id"],
                        ["notificationType"] = x.n["notificationType"],
                        ["notificationContentId"] = x.n["notificationContentId"],
                        ["notificationContent"] = Item(store, x.content)
                    };
                })));
            });

            app.MapGet("/api/v3/user/my-notifications-counter", (HttpContext http) =>
            {
                var me = Json.Str(http.Caller().RequireUser()["username"]);
                var count = http.Store().Collection(Notifications.Name).OfType<JObject>().Count(n => Json.Str(n["username"]) == me && Json.Bool(n["read"]) != true);
                return Rest.Json(new JObject { ["totalNotifications"] = count.ToString() });
            });

            // What the observations of a group (tag) come from: countries, business units, subcategories.
            app.MapGet("/api/contents/countries", (HttpContext http) => Rest.Json(GroupCounts(http, c => (c["author"]?["countryList"] as JArray ?? new JArray()).Select(x => (Json.Str(x["countryId"]), Json.Str(x["name"]))),
                (key, name, n) => new JObject { ["countryId"] = Math.Abs(key.GetHashCode() % 1000), ["countryIso"] = key, ["countryName"] = name, ["appearances"] = n })));
            app.MapGet("/api/contents/business-units", (HttpContext http) => Rest.Json(GroupCounts(http, c => Strings(c["author"]?["businessUnitIdList"]).Select(id => (id, Json.Str(c["author"]?["businessUnitName"]) ?? id)),
                (key, name, n) => new JObject { ["businessUnitId"] = key, ["businessUnitName"] = name, ["appearances"] = n })));
            app.MapGet("/api/contents/categories", (HttpContext http) =>
            {
                var store = http.Store();
                return Rest.Json(GroupCounts(http, c => Strings(c["categoryIds"]).Select(id => (id, Json.Str(store.Find(CategoriesName, id)?["name"]))),
                    (key, name, n) => Subcategory(store, key, n)));
            });

            // How many people have published observations.
            app.MapGet("/api/contents/statistics", (HttpContext http) =>
            {
                var store = http.Store();
                var count = Own(store).Where(c => Json.Str(c["structureId"]) == ConfigId(store, "observationStructureId")).Select(c => Json.Str(c["authorUsername"])).Distinct().Count();
                return Rest.Json(new JObject { ["totalDistinctChangemakers"] = count });
            });

            app.MapGet("/api/contents/summary", (HttpContext http) => Rest.Json(http.Store().Document("boostthechange-summary") ?? new JObject()));

            // The first observation of the groups with most observations.
            app.MapGet("/api/contents/popular", (HttpContext http) =>
            {
                var store = http.Store();
                var observation = ConfigId(store, "observationStructureId");
                var firsts = Own(store).Where(c => Json.Str(c["structureId"]) == observation && Has(c["tagIds"], ConfigId(store, "tagmain")));
                return Rest.Json(new JArray(firsts.Select(c => Item(store, c)).OrderByDescending(i => (int)i["totalObservations"]).Take(10)));
            });

            app.MapGet("/api/participations/{id}", (HttpContext http, string id) =>
            {
                var participation = http.Store().Find(ParticipationsName, id);
                return participation == null ? Results.Json(new { code = "404", message = "Participation not found" }, statusCode: 404) : Rest.Json(Participation(http, participation));
            });

            app.MapGet("/api/participations", (HttpContext http) =>
            {
                var q = http.Request.Query;
                var list = http.Store().Collection(ParticipationsName).OfType<JObject>()
                    .Where(p => Json.Str(p["projectId"]) == q["projectId"].ToString() && (q["projectStatusId"].ToString() == "" || Json.Str(p["projectStatusId"]) == q["projectStatusId"].ToString())
                        && (q["status"].ToString() == "" || (Json.Str(p["lifecycle"]) ?? "CREATED") == q["status"].ToString()))
                    .Select(p => Participation(http, p)).ToList();
                return Rest.Json(new JObject
                {
                    ["participations"] = new JArray(Page(http, list)),
                    ["totalParticipations"] = list.Count,
                    ["participationsStatus"] = list.Any(p => Json.Str(p["status"]) == "PARTICIPATES") ? "PARTICIPATES" : list.Select(p => Json.Str(p["status"])).FirstOrDefault() ?? "CLOSED"
                });
            });

            app.MapGet("/api/evidences", (HttpContext http) => Evidences(http, false));
            app.MapGet("/api/evidences/my-evidences", (HttpContext http) => Evidences(http, true));

            app.MapPost("/api/evidences", async (HttpContext http) =>
            {
                var store = http.Store();
                var user = http.Caller().RequireUser();
                var body = await Rest.Args(http);
                var participation = store.Find(ParticipationsName, body["participationId"]);
                var problem = participation == null ? "Participation not found" : EvidenceProblem(body);
                if (problem == null && Json.Str(Participation(http, participation)["status"]) != "PARTICIPATES")
                {
                    problem = "The participation does not take evidences now";
                }
                if (problem != null)
                {
                    return Results.Json(new { code = "400", message = problem }, statusCode: 400);
                }
                var evidence = store.Add(EvidencesName, new JObject
                {
                    ["participationId"] = body["participationId"],
                    ["authorUsername"] = user["username"],
                    ["author"] = Author(user),
                    ["publishDate"] = Now()
                });
                Fill(evidence, body);
                return Rest.Json(Evidence(http, evidence));
            });

            app.MapPut("/api/evidences/{id}", async (HttpContext http, string id) =>
            {
                var user = http.Caller().RequireUser();
                var evidence = http.Store().Find(EvidencesName, id);
                var body = await Rest.Args(http);
                if (evidence == null || Json.Str(evidence["authorUsername"]) != Json.Str(user["username"]))
                {
                    return Results.Json(new { code = "404", message = "Evidence not found" }, statusCode: 404);
                }
                var problem = EvidenceProblem(body);
                if (problem != null)
                {
                    return Results.Json(new { code = "400", message = problem }, statusCode: 400);
                }
                Fill(evidence, body);
                return Rest.Json(Evidence(http, evidence));
            });

            app.MapDelete("/api/evidences/{id}", (HttpContext http, string id) =>
            {
                var user = http.Caller().RequireUser();
                var evidence = http.Store().Find(EvidencesName, id);
                if (evidence == null || Json.Str(evidence["authorUsername"]) != Json.Str(user["username"]))
                {
                    return Results.Json(new { code = "404", message = "Evidence not found" }, statusCode: 404);
                }
                evidence.Remove();
                return Rest.Json(new JObject { ["id"] = id });
            });

            // {id, targetLanguage, entity: PARTICIPATION | EVIDENCE, fields[]} -> {translatedFields: [{field, translatedValue: {value}}]}.
            app.MapPost("/api/text/translate", async (HttpContext http) =>
            {
                var store = http.Store();
                var body = await Rest.Args(http);
                var entity = Json.Str(body["entity"]) == "EVIDENCE" ? store.Find(EvidencesName, body["id"]) : store.Find(ParticipationsName, body["id"]);
                if (entity == null)
                {
                    return Results.Json(new { code = "404", message = "Nothing to translate" }, statusCode: 404);
                }
                var target = Json.Str(body["targetLanguage"]) ?? "en_US";
                var fields = Strings(body["fields"]).Select(f =>
                {
                    var kept = entity["translations"]?[f]?[target] ?? entity["translations"]?[f]?[target.Split('_')[0]];
                    var same = (Json.Str(entity["language"]) ?? "").Split('_')[0] == target.Split('_')[0];
                    var value = kept != null ? Json.Str(kept) : same ? Json.Str(entity[f]) : null;
                    return value == null ? null : new JObject { ["field"] = f, ["translatedValue"] = new JObject { ["value"] = value } };
                }).Where(f => f != null);
                return Rest.Json(new JObject { ["translatedFields"] = new JArray(fields) });
            });

            // The image store: a signed address for one asset, the PUT of its bytes, and the asset.
            Func<HttpContext, Task<IResult>> signedUrl = async http =>
            {
                var body = await Rest.Args(http);
                if (Json.Int(body["contentLength"]) is not int length || length <= 0 || Json.Str(body["contentType"]) == null)
                {
                    return Results.Json(new { code = "400", message = "contentType and contentLength are required" }, statusCode: 400);
                }
                var asset = http.Store().Add(AssetsName, new JObject
                {
                    ["id"] = "asset-" + Guid.NewGuid().ToString("N"),
                    ["mimetype"] = body["contentType"],
                    ["contentLength"] = length,
                    ["name"] = body["originalAssetName"]
                });
                return Rest.Json(new JObject { ["url"] = Base(http) + "/api/v2/upload/" + asset["id"], ["assetId"] = asset["id"] });
            };
            app.MapPost("/api/v2/signedUrl", async (HttpContext http) => { return await signedUrl(http); });
            // The phone's hosts file turns https into http, so 002 BCBaseService.PrepareUrl (which keeps only
            // "https://" addresses whole) appends the image store's address to the REST endpoint.
            app.MapPost("/api/{**address:regex(v2/signedUrl$)}", async (HttpContext http) => { return await signedUrl(http); });

            app.MapPut("/api/v2/upload/{id}", async (HttpContext http, string id) =>
            {
                var asset = http.Store().Find(AssetsName, id);
                using var stream = new MemoryStream();
                await http.Request.Body.CopyToAsync(stream);
                if (asset == null || stream.Length != Json.Long(asset["contentLength"]))
                {
                    return Results.StatusCode(asset == null ? 404 : 400);
                }
                asset["data"] = Convert.ToBase64String(stream.ToArray());
                return Results.Ok();
            });

            app.MapGet("/api/v2/assets/{id}", (HttpContext http, string id) =>
            {
                var data = Json.Str(http.Store().Find(AssetsName, id)?["data"]);
                return data != null ? Results.Bytes(Convert.FromBase64String(data), Json.Str(http.Store().Find(AssetsName, id)["mimetype"])) : Results.Bytes(Png.Solid(id), "image/png");
            });
        }

        // This request's own server address with its host segment, e.g. http://127.0.0.1:5080/boostthechange.corporate.example.
        static string Base(HttpContext http) => http.Request.Scheme + "://" + http.Request.Host + http.Request.PathBase;

        static IEnumerable<T> Page<T>(HttpContext http, IEnumerable<T> items)
        {
            var offset = Json.Int(http.Request.Query["offset"].ToString()) ?? 0;
            var size = Json.Int(http.Request.Query["size"].ToString()) ?? 20;
            return items.Skip(offset).Take(size);
        }

        // A content as the REST back-end sends it (BCJasonBaseItem): fields, tag ids, categories and the group's totals.
        static JObject Item(Store store, JObject content)
        {
            var fields = content["fields"] as JArray ?? new JArray();
            string Text(string path) => Strings(fields.OfType<JObject>().FirstOrDefault(f => Json.Str(f["path"]) == path)?["value"]).FirstOrDefault();
            var image = fields.OfType<JObject>().FirstOrDefault(f => Json.Str(f["path"]) == "image")?["mediaIds"]?.FirstOrDefault();
            var group = Strings(content["tagIds"]).LastOrDefault(t => t.StartsWith(Site + "."));
            int Count(string structure) => group == null ? 0 : Own(store).Count(c => Has(c["tagIds"], group) && Json.Str(c["structureId"]) == ConfigId(store, structure));
            return new JObject
            {
                ["contentId"] = content["id"],
                ["structureId"] = content["structureId"],
                ["fields"] = new JObject
                {
                    ["title"] = Text("title") ?? content["title"],
                    ["description"] = Text("description"),
                    ["image"] = image == null ? null : new JObject { ["url"] = Media(store, Json.Str(image))["url"] }
                },
                ["tags"] = new JArray(Strings(content["tagIds"])),
                ["categories"] = new JArray(Strings(content["categoryIds"]).Select(id => Subcategory(store, id, null))),
                ["totalObservations"] = Count("observationStructureId"),
                ["totalIdeas"] = Count("ideaStructureId"),
                ["languages"] = content["languages"]?.DeepClone() ?? new JArray(content["defaultLanguage"])
            };
        }

        // A category as the REST back-end sends it (BCSubcategory).
        static JObject Subcategory(Store store, string id, int? appearances)
        {
            var category = store.Find(CategoriesName, id);
            var parent = store.Find(CategoriesName, category?["parentId"]);
            var item = new JObject
            {
                ["categoryId"] = id,
                ["categoryName"] = category?["name"],
                ["ParentCategoryId"] = category?["parentId"] ?? "0",
                ["ParentCategoryName"] = parent?["name"]
            };
            if (appearances.HasValue)
            {
                item["appearances"] = appearances;
            }
            return item;
        }

        // For the observations of the group ?tag=: how many come from each key.
        static JArray GroupCounts(HttpContext http, Func<JObject, IEnumerable<(string Key, string Name)>> keys, Func<string, string, int, JObject> make)
        {
            var store = http.Store();
            // The app sends the group's uuid without the site ("siteId.uuid" is the tag's id).
            var tag = http.Request.Query["tag"].ToString();
            var group = Own(store).Where(c => (Has(c["tagIds"], tag) || Has(c["tagIds"], Site + "." + tag)) && Json.Str(c["structureId"]) == ConfigId(store, "observationStructureId"));
            return new JArray(group.SelectMany(keys).Where(k => k.Key != null).GroupBy(k => k.Key)
                .OrderByDescending(g => g.Count()).Select(g => make(g.Key, g.First().Name ?? g.Key, g.Count())));
        }

        // A participation as the caller sees it: a participation taken only once is closed once they sent an evidence.
        static JObject Participation(HttpContext http, JObject participation)
        {
            var store = http.Store();
            var me = Json.Str(http.Caller().User?["username"]);
            var project = store.Find(ContentsName, participation["projectId"]);
            var status = store.Find(CategoriesName, participation["projectStatusId"]);
            var done = store.Collection(EvidencesName).OfType<JObject>().Any(e => Json.Str(e["participationId"]) == Json.Str(participation["id"]) && Json.Str(e["authorUsername"]) == me);
            var title = Strings((project?["fields"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(f => Json.Str(f["path"]) == "title")?["value"]).FirstOrDefault();
            return new JObject
            {
                ["id"] = participation["id"],
                ["project"] = new JObject
                {
                    ["projectTitle"] = title ?? project?["title"],
                    ["projectStatusId"] = new JObject { ["categoryId"] = participation["projectStatusId"], ["categoryName"] = status?["name"] }
                },
                ["title"] = participation["title"],
                ["description"] = participation["description"],
                ["language"] = participation["language"],
                ["categories"] = new JArray(Strings(participation["categoryIds"]).Select(id => Subcategory(store, id, null))),
                ["uniqueParticipation"] = participation["uniqueParticipation"] ?? false,
                ["status"] = Json.Bool(participation["uniqueParticipation"]) == true && done ? "CLOSED" : participation["status"],
                ["startDate"] = participation["startDate"],
                ["endDate"] = participation["endDate"]
            };
        }

        static IResult Evidences(HttpContext http, bool mine)
        {
            var me = Json.Str(http.Caller().RequireUser()["username"]);
            var id = http.Request.Query["participationId"].ToString();
            var list = http.Store().Collection(EvidencesName).OfType<JObject>()
                .Where(e => Json.Str(e["participationId"]) == id && (!mine || Json.Str(e["authorUsername"]) == me))
                .Reverse().ToList();
            return Rest.Json(new JObject
            {
                ["evidences"] = new JArray((mine ? list : Page(http, list)).Select(e => Evidence(http, e))),
                ["totalEvidences"] = list.Count
            });
        }

        static JObject Evidence(HttpContext http, JObject evidence) => new JObject
        {
            ["id"] = evidence["id"],
            ["participationId"] = evidence["participationId"],
            ["description"] = evidence["description"],
            ["image"] = Json.IsNull(evidence["imageAssetId"]) ? null : Base(http) + "/api/v2/assets/" + evidence["imageAssetId"],
            ["imageAssetId"] = evidence["imageAssetId"],
            ["language"] = evidence["language"],
            ["author"] = RestAuthor(evidence["author"])
        };

        // An author as the REST back-end sends it (002 Model/Author: country names, work centers and business units by id).
        static JObject RestAuthor(JToken author) => author == null ? null : new JObject
        {
            ["firstName"] = author["firstName"],
            ["middleName"] = author["middleName"],
            ["lastName"] = author["lastName"],
            ["employeeId"] = author["employeeId"],
            ["countryList"] = new JArray((author["countryList"] as JArray ?? new JArray()).Select(c => c["name"])),
            ["WorkCenterIdList"] = author["workCenterIdList"]?.DeepClone(),
            ["businessUnitIdList"] = author["businessUnitIdList"]?.DeepClone()
        };

        // An evidence needs a text without forbidden words and a picture from the image store.
        static string EvidenceProblem(JObject body) =>
            string.IsNullOrWhiteSpace(Json.Str(body["description"])) ? "description is required"
            : ForbiddenWords.Any(w => Json.Str(body["description"]).Contains(w, StringComparison.OrdinalIgnoreCase)) ? "The description contains forbidden words"
            : string.IsNullOrEmpty(Json.Str(body["image"])) ? "image is required" : null;

        static void Fill(JObject evidence, JObject body)
        {
            evidence["description"] = body["description"];
            evidence["imageAssetId"] = body["image"];
            evidence["language"] = body["language"];
            evidence["categories"] = body["categories"]?.DeepClone() ?? new JArray();
        }
    }

    // The notifications of the site: a new content of a group is told to the others who published in it.
    static class Notifications
    {
        public const string Name = "boostthechange-notifications";

        public static void ContentAdded(Store store, JObject content)
        {
            var structure = Json.Str(content["structureId"]);
            var type = structure == BoostTheChangeArea.ConfigId(store, "observationStructureId") ? "OBSERVATION"
                : structure == BoostTheChangeArea.ConfigId(store, "ideaStructureId") ? "IDEA" : null;
            var group = (content["tagIds"] as JArray)?.Select(Json.Str).LastOrDefault(t => t != null && t.StartsWith(BoostTheChangeArea.Site + "."));
            if (type == null || group == null)
            {
                return;
            }
            var observation = BoostTheChangeArea.ConfigId(store, "observationStructureId");
            var members = BoostTheChangeArea.Own(store).Where(c => (c["tagIds"] as JArray)?.Any(t => Json.Str(t) == group) == true).ToList();
            var shown = members.FirstOrDefault(c => Json.Str(c["structureId"]) == observation && (c["tagIds"] as JArray).Any(t => Json.Str(t) == BoostTheChangeArea.ConfigId(store, "tagmain")))
                ?? members.FirstOrDefault(c => Json.Str(c["structureId"]) == observation);
            foreach (var who in members.Select(c => Json.Str(c["authorUsername"])).Distinct().Where(u => u != null && u != Json.Str(content["authorUsername"])))
            {
                store.Add(Name, new JObject
                {
                    ["username"] = who,
                    ["notificationType"] = type,
                    ["contentId"] = shown?["id"] ?? content["id"],
                    ["notificationContentId"] = content["id"],
                    ["read"] = false
                });
            }
        }
    }
}
