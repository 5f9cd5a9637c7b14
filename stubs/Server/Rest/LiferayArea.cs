// Stand-in for the app's back-ends: the Liferay JSON-WS of the INET portal (configuration
// general.inetmobileKey + domain + general.liferay). get-all-layouts (012 MenuService: the main menu
// under menu.layoutId, the profile menu under menu.profileLayoutId) answers every layout below
// parentLayoutId, level by level, each level by "position", from the store collection
// data/layouts.json (006 MenuViewModel reads a main menu item's "position" as its favourite slot:
// 1 to 4, or 0 for none). A layout with "countries" is shown in those countries only; "name" and "title"
// may hold one text per language ({"es": ..., "en": ...}), answered in the request's language.
// get-articles-list (012 ArticleService.GetListArticlesAsync, e.g. the home carousel) answers the
// articles of data/articles.json of the request's classTypeId, categoryId (0: any), tagId (0: any), country
// and language (an article without "countries"/"languages" is for all), newest "date" first (or by
// orderByCol1/orderByType1), items start..end-1; getRatingsInfo adds the caller's rating (haVotado, totalScore:
// the article's "voters") and the comment count (numero_comentarios, data/sections-comments.json).

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed class LiferayArea : IArea
    {
        public const string Base = "/api/jsonws";

        public void Endpoints(IEndpointRouteBuilder app)
        {
            app.MapGet(Base + "/inet-apimobile-web-portlet.brarovolayouts/get-all-layouts", async (HttpContext http) =>
            {
                http.Caller().RequireUser();
                var args = await Rest.Args(http);
                var store = http.Store();
                var country = Json.Str(args["country"]);
                var language = Json.Str(args["language"]);
                var privateLayout = Json.Bool(args["privateLayout"]) ?? false;
                var layouts = store.Collection("layouts").OfType<JObject>()
                    .Where(l => (Json.Bool(l["privateLayout"]) ?? false) == privateLayout)
                    .Where(l => !(l["countries"] is JArray countries) || countries.Any(c => string.Equals(Json.Str(c), country, StringComparison.OrdinalIgnoreCase)))
                    .ToList();

                var result = new JArray();
                var level = new List<string> { Json.Str(args["parentLayoutId"]) };
                var seen = new HashSet<string>(level);
                while (level.Count > 0)
                {
                    var children = layouts.Where(l => level.Contains(Json.Str(l["parentLayoutId"])))
                        .OrderBy(l => Json.Long(l["position"]) ?? 0)
                        .ToList();
                    foreach (var layout in children)
                    {
                        result.Add(Localized(layout, language));
                    }
                    level = children.Select(l => Json.Str(l["id"])).Where(seen.Add).ToList();
                }
                return Rest.Json(result);
            });

            ArticlesList(app);
        }

        private static void ArticlesList(IEndpointRouteBuilder app)
        {
            app.MapGet(Base + "/inet-apimobile-web-portlet.brarovojournalarticlesindex/get-articles-list", async (HttpContext http) =>
            {
                var user = http.Caller().RequireUser();
                var args = await Rest.Args(http);
                var classTypeId = Json.Str(args["classTypeId"]);
                var categoryId = Json.Long(args["categoryId"]) ?? 0;
                var tagId = Json.Str(args["tagId"]);
                var country = Json.Str(args["country"]);
                var language = Json.Str(args["language"]);
                var articles = http.Store().Collection("articles").OfType<JObject>()
                    .Where(a => string.IsNullOrEmpty(classTypeId) || Json.Str(a["classTypeId"]) == classTypeId)
                    .Where(a => categoryId == 0 || Lists.Matches(a, "categoryId", categoryId))
                    .Where(a => string.IsNullOrEmpty(tagId) || tagId == "0" || Lists.Matches(a, "tagId", tagId))
                    .Where(a => In(a["countries"], country) && In(a["languages"], language));
                var column = Json.Str(args["orderByCol1"]) ?? "date";
                var descending = !string.Equals(Json.Str(args["orderByType1"]), "asc", StringComparison.OrdinalIgnoreCase);
                var ordered = (descending
                        ? articles.OrderByDescending(a => Json.Str(a[column]), StringComparer.Ordinal)
                        : articles.OrderBy(a => Json.Str(a[column]), StringComparer.Ordinal))
                    .ToList();
                var start = (int)Math.Clamp(Json.Long(args["start"]) ?? 0, 0, ordered.Count);
                var end = (int)Math.Clamp(Json.Long(args["end"]) ?? ordered.Count, start, ordered.Count);
                var comments = http.Store().Collection("sections-comments").OfType<JObject>().ToList();
                return Rest.Json(new JArray(ordered.GetRange(start, end - start).Select(a =>
                {
                    var copy = Localized(a, language);
                    if (Json.Bool(args["getRatingsInfo"]) == true)
                    {
                        var voters = (a["voters"] as JArray ?? new JArray()).Select(Json.Str).ToList();
                        copy["haVotado"] = voters.Contains(Json.Str(user["username"]));
                        copy["totalScore"] = voters.Count;
                        copy["numero_comentarios"] = comments.Count(c => Json.Same(c["resourcePrimKey"], a["resourcePrimKey"]));
                    }
                    return copy;
                })));
            });
        }

        // An absent list admits every value.
        private static bool In(JToken list, string value) =>
            !(list is JArray values) || values.Any(v => string.Equals(Json.Str(v), value, StringComparison.OrdinalIgnoreCase));

        private static JObject Localized(JObject layout, string language)
        {
            var copy = (JObject)layout.DeepClone();
            copy.Remove("countries");
            copy.Remove("languages");
            foreach (var field in new[] { "name", "title", "htmlTitle", "description" })
            {
                if (copy[field] is JObject texts)
                {
                    // "es_ES" or "es-ES" reads the "es" text when there is no text of its own.
                    var code = language ?? "";
                    copy[field] = texts[code] ?? texts[code.Split('_', '-')[0]] ?? texts.Properties().FirstOrDefault()?.Value;
                }
            }
            return copy;
        }
    }
}
