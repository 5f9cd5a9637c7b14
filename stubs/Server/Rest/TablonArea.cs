// Stand-in for the app's back-ends: the Tablon (classified ads) REST host (configuration tablon.key +
// domain + tablon.url: 010 TablonBaseService, AdvertisementService, TablonConfigurationService,
// UserService). Every call needs a signed-in caller (Basic); every answer carries the caller's CSRF
// token in the X-CSRF-TOKEN header (tablon.csrfHeader; 008 RouterUtils.InsertTokenTablon keeps it and
// InetHttpHandler sends it back) and a POST/PUT/DELETE without it is refused (403).
// Store (data/tablon-*.json): categories (groups holding "categories"; each with fields and
// subcategories), countries, currencies, languages, types, welcome (document), users (Tablon profile:
// country, subscriptions, favoriteAdvertisementIds), advertisements, images ({id, advertisementId?,
// data: base64}), messages (contact/share/report sent), terms (document: one HTML page per
// "<lang>-<CC>"). Advertisements are stored with references ({id} of category, country, currency;
// {key} of subcategory, fields and options; creationUser {userID}) and answered expanded from the
// store, with "favorite" for the caller.
// Listings (?paging= {filter, pageRequest{start (page), limit, sorting}}): /api/advertisements (the
// published, unexpired ads), /homePaginated (the same) and /api/myAdvertisements (the caller's, all);
// filter: favorites, idCountry (a country id, or a locale "ll-CC" read as the country of code CC when
// the store has one), keywords (every word in the title or description), idCategory (a group holds its
// categories), type, subcategoryKey, priceFrom/priceTo, fieldFilters [{type, key, value}]; facets: the
// matching ads counted by category. WeShare calls the same paths with the header `weshare: true`:
// those are answered by WeShareArea (see there).

using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    static class TablonJson
    {
        /// <summary>The member of an object; null for null, a JSON null or any other token.</summary>
        public static JToken Get(this JToken token, string name) => token is JObject o ? o[name] : null;
    }

    public sealed class TablonArea : IArea
    {
        public const string CsrfHeader = "X-CSRF-TOKEN";
        const string Ads = "tablon-advertisements", Categories = "tablon-categories", Countries = "tablon-countries",
            Currencies = "tablon-currencies", TbUsers = "tablon-users", Images = "tablon-images";

        public void Endpoints(IEndpointRouteBuilder app)
        {
            app.MapGet("/api/welcome", Task<IResult> (HttpContext http) => Answer(http, (s, u) => s.Document("tablon-welcome")));
            app.MapGet("/api/enums/languages", Task<IResult> (HttpContext http) => Answer(http, (s, u) => s.Collection("tablon-languages")));
            app.MapGet("/api/enums/advertisements/types", Task<IResult> (HttpContext http) => Answer(http, (s, u) => s.Collection("tablon-types")));
            app.MapGet("/api/countries/all", Task<IResult> (HttpContext http) => Answer(http, (s, u) => new JArray(s.Collection(Countries).Select(c => Country(s, c)))));
            app.MapGet("/api/currencies/all", Task<IResult> (HttpContext http) => Answer(http, (s, u) => s.Collection(Currencies)));
            app.MapGet("/api/categories/enabledAndGroups", Task<IResult> (HttpContext http) => Answer(http, (s, u) =>
                new JArray(s.Collection(Categories).OfType<JObject>().Where(c => Json.Bool(c["activated"]) != false).Select(c => Category(c, false)))));
            app.MapGet("/api/categories/{id}", (HttpContext http, string id) => Answer(http, (s, u) =>
            {
                var category = FindCategory(s, id) ?? throw new Refused(404, "CATEGORY_NOT_FOUND", "No category " + id);
                // The filter form: the filterable fields and the subcategories as options.
                var answer = new JObject { ["id"] = category["id"], ["name"] = category["name"] };
                answer["fields"] = new JArray((category["fields"] ?? new JArray()).Where(f => Json.Bool(f["filterable"]) == true));
                answer["subcategories"] = category["subcategories"]?.DeepClone();
                return answer;
            }));
            app.MapGet("/api/myAdvertisements/new", Task<IResult> (HttpContext http) => Answer(http, (s, u) =>
            {
                var category = FindCategory(s, Json.Str(http.Request.Query["categoryId"].ToString())) ?? throw new Refused(404, "CATEGORY_NOT_FOUND", "No such category");
                return new JObject { ["category"] = Category(category, true), ["activated"] = true };
            }));
            app.MapGet("/api/advertisements", Task<IResult> (HttpContext http) => Answer(http, (s, u) => Page(s, u, http, Published(s))));
            app.MapGet("/api/advertisements/homePaginated", Task<IResult> (HttpContext http) => Answer(http, (s, u) => Page(s, u, http, Published(s))));
            app.MapGet("/api/myAdvertisements", Task<IResult> (HttpContext http) => Answer(http, (s, u) =>
                Page(s, u, http, s.Collection(Ads).OfType<JObject>().Where(a => Owns(u, a)))));
            app.MapGet("/api/advertisements/price-range", Task<IResult> (HttpContext http) => Answer(http, (s, u) =>
            {
                var query = http.Request.Query;
                var filter = new JObject { ["idCategory"] = query["category"].ToString(), ["idCountry"] = query["country"].ToString(),
                    ["favorites"] = Json.Bool(query["favorites"].ToString()) == true };
                var prices = Published(s).Where(a => Matches(s, u, filter, a)).Select(a => Json.Double(a["price"])).Where(p => p.HasValue).ToList();
                return new JObject { ["doubleList"] = new JArray(prices.Count == 0 ? null : prices.Min(), prices.Count == 0 ? null : prices.Max()) };
            }));
            app.MapGet("/api/advertisements/{id}", (HttpContext http, string id) => Answer(http, (s, u) =>
            {
                var ad = FindAd(s, id);
                if (!Owns(u, ad))
                {
                    ad["visits"] = (Json.Long(ad["visits"]) ?? 0) + 1;
                }
                return Advertisement(s, u, ad);
            }));
            app.MapGet("/api/advertisements/{id}/favorite", (HttpContext http, string id) => Answer(http, (s, u) => Favorite(s, u, id, true)));
            app.MapGet("/api/advertisements/{id}/unfavorite", (HttpContext http, string id) => Answer(http, (s, u) => Favorite(s, u, id, false)));
            app.MapGet("/api/myAdvertisements/{id}/doneDeal", (HttpContext http, string id) => Answer(http, (s, u) => DoneDeal(s, u, id, true)));
            app.MapGet("/api/myAdvertisements/{id}/undoneDeal", (HttpContext http, string id) => Answer(http, (s, u) => DoneDeal(s, u, id, false)));
            app.MapDelete("/api/myAdvertisements/{id}", (HttpContext http, string id) => Answer(http, (s, u) =>
            {
                var ad = Mine(s, u, id);
                s.Collection(Images).OfType<JObject>().Where(i => Json.Str(i["advertisementId"]) == id).ToList().ForEach(i => i.Remove());
                s.Collection(TbUsers).OfType<JObject>().Select(t => t["favoriteAdvertisementIds"]).OfType<JArray>()
                    .SelectMany(f => f.Where(v => Json.Str(v) == id).ToList()).ToList().ForEach(v => v.Remove());
                ad.Remove();
                return new JObject { ["id"] = id, ["removed"] = true };
            }));
            app.MapPost("/api/myAdvertisements", Task<IResult> (HttpContext http) => Answer(http, async (s, u) => Save(s, u, null, await Rest.Body(http) as JObject)));
            app.MapPut("/api/myAdvertisements/{id}", (HttpContext http, string id) => Answer(http, async (s, u) => Save(s, u, Mine(s, u, id), await Rest.Body(http) as JObject)));
            foreach (var kind in new[] { "contact", "share", "report" })
            {
                app.MapMethods("/api/advertisements/{id}/" + kind, new[] { kind == "share" ? "GET" : "POST" }, (HttpContext http, string id) => Answer(http, async (s, u) =>
                {
                    var args = await Rest.Args(http);
                    FindAd(s, id);
                    if (string.IsNullOrWhiteSpace(Json.Str(args["comment"])) || (kind == "share" && !(Json.Str(args["email"]) ?? "").Contains('@')))
                    {
                        throw new Refused(400, "INVALID_MESSAGE", kind == "share" ? "A comment and an e-mail address are needed." : "A comment is needed.");
                    }
                    s.Add("tablon-messages", new JObject { ["kind"] = kind, ["advertisementId"] = id, ["from"] = u["userID"], ["comment"] = args["comment"],
                        ["email"] = args["email"], ["language"] = args["language"], ["date"] = Now() });
                    return new JObject { ["sent"] = true };
                }));
            }
            app.MapGet("/api/users", Task<IResult> (HttpContext http) => Answer(http, (s, u) => User(s, u)));
            app.MapPut("/api/users/{id}", (HttpContext http, string id) => Answer(http, async (s, u) =>
            {
                if (Json.Str(u["id"]) != id)
                {
                    throw new Refused(403, "FORBIDDEN", "Only your own subscriptions can be changed.");
                }
                var body = await Rest.Body(http) as JObject ?? new JObject();
                u["subscriptions"] = new JArray((body["subscriptions"] as JArray ?? new JArray())
                    .Select(x => Json.Str(x["country"].Get("id"))).Distinct()
                    .Select(c => s.Find(Countries, c) != null ? new JObject { ["country"] = new JObject { ["id"] = c } } : throw new Refused(400, "COUNTRY_NOT_FOUND", "No country " + c)));
                u["subscriptionsLanguage"] = body["subscriptionsLanguage"] ?? u["subscriptionsLanguage"];
                return User(s, u);
            }));
            app.MapGet("/res/images/{**path}", (HttpContext http, string path) =>
            {
                var parts = path.Split('/');
                var ad = parts.Length >= 4 && parts[2] == "ads" ? parts[3] : null;
                var image = http.Store().Collection(Images).OfType<JObject>()
                    .FirstOrDefault(i => Json.Str(i["id"]) == parts[^1] && (ad == null || Json.Str(i["advertisementId"]) == ad));
                if (image == null)
                {
                    return Results.NotFound();
                }
                var bytes = Convert.FromBase64String(Json.Str(image["data"]));
                return Results.Bytes(bytes, bytes.Length > 1 && bytes[0] == 0x89 ? "image/png" : "image/jpeg");
            });
            app.MapMethods("/static/legal/terms_{locale}.html", new[] { "GET", "HEAD" }, (HttpContext http, string locale) =>
                http.Store().Document("tablon-terms")?[locale] is JValue page ? Results.Content(Json.Str(page), "text/html; charset=utf-8") : Results.NotFound());
        }

        /// <summary>The caller's CSRF token (made on first use, kept per user in the store document tablon-csrf).</summary>
        public static string CsrfToken(HttpContext http)
        {
            var store = http.Store();
            var tokens = store.Document("tablon-csrf") as JObject ?? new JObject();
            store.SetDocument("tablon-csrf", tokens);
            var user = http.Caller().RequireUser();
            var name = Json.Str(user["username"]);
            tokens[name] ??= Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            return Json.Str(tokens[name]);
        }

        /// <summary>True when the request sends the caller's CSRF token.</summary>
        public static bool CsrfValid(HttpContext http) => http.Request.Headers[CsrfHeader].ToString() == CsrfToken(http);

        sealed class Refused : Exception
        {
            public int Status { get; }
            public string Code { get; }

            public Refused(int status, string code, string message) : base(message)
            {
                Status = status;
                Code = code;
            }
        }

        static Task<IResult> Answer(HttpContext http, Func<Store, JObject, JToken> handler) => Answer(http, (s, u) => Task.FromResult(handler(s, u)));

        // The caller's Tablon user, the CSRF check and header, and errors as {code, error, message}.
        static async Task<IResult> Answer(HttpContext http, Func<Store, JObject, Task<JToken>> handler)
        {
            var store = http.Store();
            var user = TablonUser(store, http.Caller().RequireUser());
            http.Response.Headers[CsrfHeader] = CsrfToken(http);
            try
            {
                if (!HttpMethods.IsGet(http.Request.Method) && !CsrfValid(http))
                {
                    throw new Refused(403, "INVALID_CSRF_TOKEN", "Invalid CSRF token.");
                }
                return Rest.Json(await handler(store, user));
            }
            catch (Refused e)
            {
                return Rest.Json(new JObject { ["code"] = e.Status, ["error"] = e.Code, ["message"] = e.Message }, e.Status);
            }
        }

        static long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        // The caller's Tablon profile, made from the INET user on the first call.
        static JObject TablonUser(Store store, JObject inetUser)
        {
            var name = Json.Str(inetUser["username"]);
            var user = store.Collection(TbUsers).OfType<JObject>().FirstOrDefault(t => string.Equals(Json.Str(t["userID"]), name, StringComparison.OrdinalIgnoreCase));
            if (user == null)
            {
                var code = Json.Str(inetUser["countryIdList"]?.FirstOrDefault());
                var country = store.Find(Countries, "code", code ?? "");
                user = store.Add(TbUsers, new JObject
                {
                    ["userID"] = name,
                    ["name"] = $"{Json.Str(inetUser["firstName"])} {Json.Str(inetUser["lastName"])}".Trim(),
                    ["country"] = country == null ? null : new JObject { ["id"] = country["id"] },
                    ["creationDate"] = Now(),
                    ["subscriptions"] = new JArray(),
                    ["subscriptionsLanguage"] = (Json.Str(inetUser["appLanguage"]) ?? "en").Split('_')[0],
                    ["favoriteAdvertisementIds"] = new JArray()
                });
            }
            return user;
        }

        static JObject User(Store store, JObject user)
        {
            var answer = (JObject)user.DeepClone();
            answer["country"] = Country(store, user["country"]);
            foreach (var subscription in (answer["subscriptions"] as JArray ?? new JArray()).OfType<JObject>())
            {
                subscription["country"] = Country(store, subscription["country"]);
            }
            return answer;
        }

        static JToken Country(Store store, JToken reference)
        {
            var country = store.Find(Countries, Json.Str(reference.Get("id")));
            if (country == null)
            {
                return null;
            }
            var answer = (JObject)country.DeepClone();
            answer["defaultCurrency"] = store.Find(Currencies, Json.Str(country["defaultCurrency"].Get("id")))?.DeepClone();
            return answer;
        }

        // Categories, groups first: a group's "categories" hold its own.
        static IEnumerable<JObject> AllCategories(Store store) =>
            store.Collection(Categories).OfType<JObject>().SelectMany(c => new[] { c }.Concat((c["categories"] as JArray ?? new JArray()).OfType<JObject>()));

        static JObject FindCategory(Store store, string id) => AllCategories(store).FirstOrDefault(c => Json.Str(c["id"]) == id);

        // A category as the lists show it (no fields), or with its fields and subcategories (detail).
        static JObject Category(JObject category, bool detail)
        {
            var answer = (JObject)category.DeepClone();
            if (!detail)
            {
                answer.Remove("fields");
                answer.Remove("subcategories");
                if (answer["categories"] is JArray children)
                {
                    answer["categories"] = new JArray(children.OfType<JObject>().Where(c => Json.Bool(c["activated"]) != false).Select(c => Category(c, false)));
                }
            }
            return answer;
        }

        static JObject FindAd(Store store, string id) => store.Find(Ads, id) ?? throw new Refused(404, "ADVERTISEMENT_NOT_FOUND", "No advertisement " + id);

        static bool Owns(JObject user, JObject ad) => string.Equals(Json.Str(ad["creationUser"].Get("userID")), Json.Str(user["userID"]), StringComparison.OrdinalIgnoreCase);

        static JObject Mine(Store store, JObject user, string id)
        {
            var ad = FindAd(store, id);
            return Owns(user, ad) ? ad : throw new Refused(403, "FORBIDDEN", "The advertisement is not yours.");
        }

        static IEnumerable<JObject> Published(Store store) =>
            store.Collection(Ads).OfType<JObject>().Where(a => Json.Bool(a["activated"]) != false && (Json.Long(a["expiryDate"]) ?? long.MaxValue) > Now());

        static JToken Favorite(Store store, JObject user, string id, bool favorite)
        {
            var ad = FindAd(store, id);
            if (!(user["favoriteAdvertisementIds"] is JArray favorites))
            {
                user["favoriteAdvertisementIds"] = favorites = new JArray();
            }
            favorites.Where(v => Json.Str(v) == id).ToList().ForEach(v => v.Remove());
            if (favorite)
            {
                favorites.Add(id);
            }
            return Advertisement(store, user, ad);
        }

        static JToken DoneDeal(Store store, JObject user, string id, bool done)
        {
            var ad = Mine(store, user, id);
            ad["doneDeal"] = done;
            ad["modificationDate"] = Now();
            return Advertisement(store, user, ad);
        }

        // An advertisement as the app reads it: references expanded, "favorite" for the caller.
        static JObject Advertisement(Store store, JObject user, JObject ad)
        {
            var answer = (JObject)ad.DeepClone();
            var category = FindCategory(store, Json.Str(ad["category"].Get("id")));
            answer["category"] = category == null ? ad["category"]?.DeepClone() : Category(category, false);
            answer["country"] = Country(store, ad["country"]);
            answer["currency"] = store.Find(Currencies, Json.Str(ad["currency"].Get("id")))?.DeepClone();
            var subcategoryKey = Json.Str(ad["subcategory"].Get("key"));
            answer["subcategory"] = category.Get("subcategories")?.FirstOrDefault(x => Json.Str(x["key"]) == subcategoryKey)?.DeepClone();
            var fields = (category.Get("fields") as JArray ?? new JArray()).OfType<JObject>().ToList();
            answer["additionalFields"] = new JArray((ad["additionalFields"] as JArray ?? new JArray()).Select(x =>
            {
                var field = fields.FirstOrDefault(f => Json.Str(f["key"]) == Json.Str(x["field"].Get("key")));
                var options = new JArray((x["options"] as JArray ?? new JArray())
                    .Select(o => field.Get("options")?.FirstOrDefault(fo => Json.Str(fo["key"]) == Json.Str(o["key"]))?.DeepClone()).Where(o => o != null));
                return new JObject { ["field"] = field?.DeepClone(), ["data"] = x["data"], ["options"] = options };
            }).Where(x => x["field"].HasValues));
            var owner = store.Collection(TbUsers).OfType<JObject>().FirstOrDefault(t => Owns(t, ad));
            answer["creationUser"] = new JObject { ["id"] = owner.Get("id"), ["userID"] = ad["creationUser"].Get("userID"), ["name"] = owner.Get("name") };
            answer["favorite"] = (user["favoriteAdvertisementIds"] as JArray ?? new JArray()).Any(v => Json.Str(v) == Json.Str(ad["id"]));
            return answer;
        }

        static JObject Page(Store store, JObject user, HttpContext http, IEnumerable<JObject> ads)
        {
            var text = http.Request.Query["paging"].ToString();
            var paging = (text.Length > 0 ? Json.Parse(text) : null) as JObject ?? new JObject();
            var filter = paging["filter"] as JObject ?? new JObject();
            var found = ads.Where(a => Matches(store, user, filter, a)).ToList();
            var sorting = paging["pageRequest"].Get("sorting")?.FirstOrDefault();
            var column = Json.Str(sorting.Get("name")) ?? "creationDate";
            Func<JObject, IComparable> key = a => (IComparable)Json.Double(a[column]) ?? Json.Str(a[column]) ?? "";
            found = (string.Equals(Json.Str(sorting.Get("order")) ?? "DESC", "ASC", StringComparison.OrdinalIgnoreCase)
                ? found.OrderBy(key) : found.OrderByDescending(key)).ThenByDescending(a => Json.Long(a["id"]) ?? 0).ToList();
            var limit = Math.Max(1, Json.Int(paging["pageRequest"].Get("limit")) ?? 10);
            var start = Math.Max(0, Json.Int(paging["pageRequest"].Get("start")) ?? 0);
            var pages = (found.Count + limit - 1) / limit;
            var results = found.Skip(start * limit).Take(limit).Select(a => Advertisement(store, user, a)).ToList();
            var facets = found.GroupBy(a => Json.Str(a["category"].Get("id"))).Select(g => (Category: FindCategory(store, g.Key), Count: g.Count()))
                .Where(g => g.Category != null).OrderByDescending(g => g.Count)
                .Select(g => new JObject { ["facetField"] = g.Category["id"], ["count"] = g.Count, ["object"] = Category(g.Category, false) });
            return new JObject
            {
                ["currentPage"] = start, ["start"] = start, ["limit"] = limit, ["total"] = found.Count, ["numberOfPages"] = pages,
                ["empty"] = results.Count == 0, ["firstPage"] = start == 0, ["lastPage"] = start >= pages - 1,
                ["nextPage"] = start >= pages - 1 ? null : start + 1, ["previousPage"] = start == 0 ? null : start - 1,
                ["results"] = new JArray(results), ["facets"] = new JArray(facets), ["sorting"] = paging["pageRequest"].Get("sorting")?.DeepClone() ?? new JArray()
            };
        }

        static bool Matches(Store store, JObject user, JObject filter, JObject ad)
        {
            if (Json.Bool(filter["favorites"]) == true && !(user["favoriteAdvertisementIds"] as JArray ?? new JArray()).Any(v => Json.Same(v, ad["id"])))
            {
                return false;
            }
            var country = Json.Str(filter["idCountry"]);
            if (!string.IsNullOrEmpty(country) && store.Find(Countries, country) == null && country.Split('-', '_') is { Length: 2 } locale)
            {
                // A locale ("en-US", the home's) names the country of its region, when there is one.
                country = Json.Str(store.Find(Countries, "code", locale[1].ToUpperInvariant()).Get("id"));
            }
            if (!string.IsNullOrEmpty(country) && Json.Str(ad["country"].Get("id")) != country)
            {
                return false;
            }
            var category = Json.Str(filter["idCategory"]);
            if (!string.IsNullOrEmpty(category))
            {
                var adCategory = Json.Str(ad["category"].Get("id"));
                var group = FindCategory(store, category).Get("categories") as JArray ?? new JArray();
                if (adCategory != category && !group.Any(c => Json.Str(c["id"]) == adCategory))
                {
                    return false;
                }
            }
            var text = Plain($"{Json.Str(ad["title"])} {Json.Str(ad["description"])}");
            if (Plain(Json.Str(filter["keywords"]) ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Any(w => !text.Contains(w)))
            {
                return false;
            }
            if (!Equal(filter["type"], ad["type"]) || !Equal(filter["subcategoryKey"], ad["subcategory"].Get("key")))
            {
                return false;
            }
            var price = Json.Double(ad["price"]);
            if ((Json.Double(filter["priceFrom"]) is double from && !(price >= from)) || (Json.Double(filter["priceTo"]) is double to && !(price <= to)))
            {
                return false;
            }
            return (filter["fieldFilters"] as JArray ?? new JArray()).All(f =>
            {
                var value = Json.Str(f["value"]);
                var field = (ad["additionalFields"] as JArray ?? new JArray()).FirstOrDefault(x => Json.Str(x["field"].Get("key")) == Json.Str(f["key"]));
                var data = Json.Str(field.Get("data")) ?? "";
                return Json.Str(f["type"]) switch
                {
                    "COMBO" or "MULTIPLE" => (field.Get("options") as JArray ?? new JArray()).Any(o => Json.Str(o["key"]) == value),
                    "CHECK" => (data == "true") == (value == "true"),
                    "NUMBER" => Json.Double(data) == Json.Double(value),
                    _ => Plain(data).Contains(Plain(value))
                };
            });
        }

        // The texts of a translated text {text, translations: [{text}]}.
        static IEnumerable<string> Names(JToken text) =>
            new[] { Json.Str(text.Get("text")) }.Concat((text.Get("translations") as JArray ?? new JArray()).Select(t => Json.Str(t.Get("text"))));

        // An empty criterion admits every value.
        static bool Equal(JToken wanted, JToken value) => string.IsNullOrEmpty(Json.Str(wanted)) || Json.Str(wanted) == Json.Str(value);

        // Lower case without accents, to compare words.
        static string Plain(string text) =>
            new string(text.ToLowerInvariant().Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray());

        // Publishes (ad null) or changes the caller's advertisement from an AdvertisementForm.
        static JToken Save(Store store, JObject user, JObject ad, JObject form)
        {
            form ??= new JObject();
            var category = FindCategory(store, Json.Str(form["category"].Get("id") ?? ad.Get("category").Get("id")));
            if (category == null || category["categories"] is JArray)
            {
                throw new Refused(400, "CATEGORY_NOT_FOUND", "Choose a category.");
            }
            var problems = new List<string>();
            void Need(bool ok, string what)
            {
                if (!ok)
                {
                    problems.Add(what);
                }
            }
            Need(!string.IsNullOrWhiteSpace(Json.Str(form["title"])), "title");
            Need(!string.IsNullOrWhiteSpace(Json.Str(form["description"])), "description");
            Need(store.Collection("tablon-types").Any(t => Json.Same(t, form["type"])), "type");
            Need(store.Collection("tablon-languages").Any(t => Json.Same(t, form["language"])), "language");
            Need(store.Find(Countries, Json.Str(form["country"].Get("id"))) != null, "country");
            Need(form["currency"].Get("id") == null || store.Find(Currencies, Json.Str(form["currency"]["id"])) != null, "currency");
            var expiry = Json.Long(form["expiryDate"]) ?? 0;
            var months = Json.Int(category["maxExpiryTime"]) ?? 12;
            Need(expiry > Now() && expiry <= DateTimeOffset.UtcNow.AddMonths(months).AddDays(1).ToUnixTimeMilliseconds(), "expiryDate");
            var fields = (category["fields"] as JArray ?? new JArray()).OfType<JObject>().ToList();
            var additional = new JArray();
            foreach (var x in (form["additionalFields"] as JArray ?? new JArray()).OfType<JObject>())
            {
                var field = fields.FirstOrDefault(f => Json.Str(f["key"]) == Json.Str(x["field"].Get("key")));
                // An option is named by its key, or (010 sends a picker's shown text) by its name in a language.
                var options = new JArray((x["options"] as JArray ?? new JArray()).Select(o => Json.Str(o.Get("key")))
                    .Select(k => (field.Get("options") as JArray ?? new JArray()).FirstOrDefault(fo => Json.Str(fo["key"]) == k || Names(fo["name"]).Contains(k)))
                    .Where(fo => fo != null).Select(fo => new JObject { ["key"] = fo["key"] }));
                if (field != null && (!string.IsNullOrEmpty(Json.Str(x["data"])) || options.Count > 0))
                {
                    additional.Add(new JObject { ["field"] = new JObject { ["key"] = field["key"] }, ["data"] = x["data"], ["options"] = options });
                }
            }
            (form["imagesData"] as JArray ?? new JArray()).Select(Json.Str).ToList().ForEach(uri => Data(uri));
            foreach (var field in fields.Where(f => Json.Bool(f["required"]) == true && !additional.Any(a => Json.Same(a["field"]["key"], f["key"]))))
            {
                problems.Add(Json.Str(field["key"]));
            }
            if (problems.Count > 0)
            {
                throw new Refused(400, "INVALID_ADVERTISEMENT", "Missing or wrong: " + string.Join(", ", problems));
            }

            var now = Now();
            if (ad == null)
            {
                ad = store.Add(Ads, new JObject
                {
                    ["creationUser"] = new JObject { ["userID"] = user["userID"] },
                    ["creationDate"] = now, ["visits"] = 0, ["doneDeal"] = false, ["activated"] = true, ["status"] = "PUBLISHED"
                });
            }
            var price = Json.Double(form["price"]);
            if (Json.Double(ad["price"]) is double old && price < old)
            {
                ad["previousPrice"] = old;
            }
            foreach (var name in new[] { "title", "description", "type", "language", "city", "postalCode", "address", "contactPerson", "email", "phoneNumber", "expiryDate" })
            {
                ad[name] = form[name]?.DeepClone();
            }
            ad["price"] = price;
            ad["category"] = new JObject { ["id"] = category["id"] };
            ad["country"] = new JObject { ["id"] = form["country"]["id"] };
            ad["currency"] = form["currency"].Get("id") == null ? null : new JObject { ["id"] = form["currency"]["id"] };
            var subcategory = Json.Str(form["subcategory"].Get("key"));
            ad["subcategory"] = category["subcategories"]?.Any(x => Json.Str(x["key"]) == subcategory) == true ? new JObject { ["key"] = subcategory } : null;
            ad["additionalFields"] = additional;
            if (Json.Bool(form["doneDeal"]) is bool done)
            {
                ad["doneDeal"] = done;
            }
            var coordinates = (form["location"].Get("coordinates") as JArray ?? new JArray()).Select(Json.Double).ToList();
            ad["location"] = new JObject
            {
                // No coordinates: null, as 010 Location reads [0] and [1] of any array it gets.
                ["coordinates"] = coordinates.Count == 2 && coordinates.All(c => c.HasValue) ? new JArray(coordinates) : null,
                ["valid"] = coordinates.Count == 2 && coordinates.All(c => c.HasValue)
            };
            SaveImages(store, ad, form);
            ad["modificationDate"] = now;
            return Advertisement(store, user, ad);
        }

        // imagesRemoved go, updatedImagesData replace, imagesData are added (data: URIs); mainIndex
        // counts in the kept images followed by the new ones.
        static void SaveImages(Store store, JObject ad, JObject form)
        {
            var id = Json.Str(ad["id"]);
            var images = store.Collection(Images);
            var removed = (form["imagesRemoved"] as JArray ?? new JArray()).Select(Json.Str).ToHashSet();
            var kept = (ad["images"].Get("collection") as JArray ?? new JArray()).Select(Json.Str).Where(n => !removed.Contains(n)).ToList();
            images.OfType<JObject>().Where(i => Json.Str(i["advertisementId"]) == id && removed.Contains(Json.Str(i["id"]))).ToList().ForEach(i => i.Remove());
            foreach (var pair in (form["updatedImagesData"] as JObject ?? new JObject()).Properties())
            {
                var image = images.OfType<JObject>().FirstOrDefault(i => Json.Str(i["advertisementId"]) == id && Json.Str(i["id"]) == pair.Name);
                if (image != null)
                {
                    image["data"] = Data(Json.Str(pair.Value));
                }
            }
            foreach (var uri in (form["imagesData"] as JArray ?? new JArray()).Select(Json.Str))
            {
                var n = images.Count(i => Json.Str(i["advertisementId"]) == id);
                string name;
                do
                {
                    name = $"ad{id}-{++n}.jpg";
                }
                while (images.Any(i => Json.Str(i["id"]) == name));
                images.Add(new JObject { ["id"] = name, ["advertisementId"] = id, ["data"] = Data(uri) });
                kept.Add(name);
            }
            var main = Json.Int(form["images"].Get("mainIndex")) ?? 0;
            ad["images"] = new JObject { ["collection"] = new JArray(kept), ["mainIndex"] = kept.Count == 0 ? null : Math.Clamp(main, 0, kept.Count - 1) };
            ad["mainImage"] = kept.Count == 0 ? null : kept[Json.Int(ad["images"]["mainIndex"]).Value];
        }

        // The base64 part of a data: URI ("data:image/jpeg;base64,...").
        static string Data(string uri)
        {
            var data = uri?.Substring(uri.IndexOf(',') + 1) ?? "";
            try
            {
                Convert.FromBase64String(data);
            }
            catch (FormatException)
            {
                throw new Refused(400, "INVALID_IMAGE", "An image could not be read.");
            }
            return data;
        }
    }
}
