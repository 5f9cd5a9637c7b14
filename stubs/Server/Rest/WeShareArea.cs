// Stand-in for the app's back-ends: WeShare (019 services) on the Tablon host (configuration tablon.key + domain, at its
// root: /api/... and the files under /res/...).
// WeShare calls carry the header "weshare: true" (SiteHeadersGlobals.WeShareHeader) on the same paths Tablon (010) uses
// without it: every route here matches only with that header (or, for a file fetched without headers by an image
// control or the downloader, when the file is WeShare's) and is tried before Tablon's. The app keeps one CSRF token
// for both modules: every answer carries Tablon's (TablonArea.CsrfToken) and a POST/PUT/DELETE without it gets 403.
// Store (seeds data/weshare-*.json):
//   weshare-users            the WeShare profile of each sign-in name ("username"); made from users.json on first call;
//                            its "image" is the user's INET photo (updateUserPhoto)
//   weshare-advertisements   trips (category weshare.carpoolingCategoryId) and activities (activityCategoryId) with
//                            their additionalFields [{field {key, type}, data, options}], vacancies, expiryDate,
//                            creationUser {id}; seats taken, free seats, "expired" and the caller's request "state"
//                            are computed on every answer
//   weshare-books            requests {advertisementId, userId, type STANDAR|EXPRESS, numberOfPeople, state PENDING|
//                            APPROVED|REJECTED|CONFIRMED, expressId}; approved and confirmed ones take seats
//   weshare-categories       fields and subcategories; weshare-images uploaded and seeded pictures (base64 "data");
//   weshare-legal            legal documents ("acceptedBy" user ids); weshare-reports, weshare-shares what was sent;
//   weshare-welcome          the welcome settings document.
// Lists take ?paging={filter, pageRequest {start (a page number), limit, sorting [{name, order}]}}; the filter's
// fieldFilters are MAP {point "lat,lng", distance km}, TIME / DATE {fromDate, toDate} (epoch ms), CHECK and COMBO.

using System.Globalization;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Routing.Patterns;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed class WeShareArea : IArea
    {
        const string Api = "/api";
        const string Res = "/res";
        const string Ads = "weshare-advertisements";
        const string Books = "weshare-books";
        const string Images = "weshare-images";

        public void Endpoints(IEndpointRouteBuilder app)
        {
            Get(app, Api + "/welcome", http => Rest.Json(http.Store().Document("weshare-welcome")));
            Get(app, Api + "/credentials", http => Rest.Json(Me(http)));
            Get(app, Api + "/csrf/new", Csrf);
            Get(app, Api + "/csrf/refresh", Csrf);
            Get(app, Api + "/categories/{id}", http =>
                Category(http.Store(), Route(http, "id")) is JObject category ? Rest.Json(category) : Error(404, "Unknown category."));

            Get(app, Api + "/advertisements", http =>
            {
                var me = Me(http);
                var paging = Paging(http);
                return Rest.Json(Page(Search(http.Store(), (JObject)paging["filter"]), paging, ad => View(http.Store(), ad, me)));
            });
            Get(app, Api + "/myAdvertisements", http =>
            {
                var me = Me(http);
                var paging = Paging(http);
                var mine = All(http.Store(), Ads).Where(a => Same(a["creationUser"]?["id"], me["id"]) && InCategory(a, (JObject)paging["filter"]));
                return Rest.Json(Page(mine, paging, ad => View(http.Store(), ad, me)));
            });
            Get(app, Api + "/books/myBookings", http =>
            {
                var me = Me(http);
                var paging = Paging(http);
                return Rest.Json(Page(Bookings(http.Store(), (JObject)paging["filter"], me), paging, book => BookView(http.Store(), book, me)));
            });
            Get(app, Api + "/advertisements/{id}", http =>
                Ad(http) is JObject ad ? Rest.Json(View(http.Store(), ad, Me(http))) : Error(404, "Unknown advertisement."));

            Send(app, "POST", Api + "/myAdvertisements", async http => Save(http, null, await Rest.Body(http) as JObject));
            Send(app, "PUT", Api + "/myAdvertisements/{id}", async http => Save(http, Ad(http), await Rest.Body(http) as JObject));
            Send(app, "DELETE", Api + "/myAdvertisements/{id}", http =>
            {
                var ad = Ad(http);
                if (ad == null || !Same(ad["creationUser"]?["id"], Me(http)["id"]))
                {
                    return Error(404, "Unknown advertisement.");
                }
                var answer = View(http.Store(), ad, Me(http));
                All(http.Store(), Books).Where(b => Same(b["advertisementId"], ad["id"])).ToList().ForEach(b => b.Remove());
                ad.Remove();
                return Rest.Json(answer);
            });

            Send(app, "POST", Api + "/books/new", async http => Request(http, await Rest.Body(http) as JArray, null));
            Send(app, "POST", Api + "/books/expressMassiveRequest", async http =>
            {
                var filter = await Rest.Body(http) as JObject ?? new JObject();
                var wanted = new JArray(Search(http.Store(), filter).Select(ad => new JObject
                {
                    ["advertisementId"] = ad["id"],
                    ["type"] = "EXPRESS",
                    ["numberOfPeople"] = filter["availablesVacancies"] ?? 1
                }));
                return Request(http, wanted, Guid.NewGuid().ToString("N"));
            });
            foreach (var action in new[] { "approve", "confirm", "reject" })
            {
                Send(app, "PUT", Api + "/books/{id}/" + action, http => Decide(http, action));
            }
            Send(app, "DELETE", Api + "/books/{id}", http =>
            {
                var me = Me(http);
                var book = http.Store().Find(Books, Route(http, "id"));
                var ad = book == null ? null : http.Store().Find(Ads, book["advertisementId"]);
                if (book == null || !(Same(book["userId"], me["id"]) || Same(ad?["creationUser"]?["id"], me["id"])))
                {
                    return Error(404, "Unknown request.");
                }
                var answer = BookView(http.Store(), book, me);
                book.Remove();
                return Rest.Json(answer);
            });

            // Report (form comment, language) and share (query email, comment, language): kept for the moderators.
            Send(app, "POST", Api + "/advertisements/{id}/report", async http => Keep(http, "weshare-reports", await Rest.Args(http), "comment"));
            Get(app, Api + "/advertisements/{id}/share", async http => Keep(http, "weshare-shares", await Rest.Args(http), "email"));

            // Legal documents of the profile menu, each read as a PDF (the downloader sends no WeShare header).
            Get(app, Api + "/userLegalAdvice", async http =>
            {
                var me = Me(http);
                var onlyNotAccepted = Json.Bool((await Rest.Args(http))["onlyNotAccepted"]) ?? false;
                return Rest.Json(new JArray(All(http.Store(), "weshare-legal")
                    .Select(d => new JObject
                    {
                        ["id"] = d["id"],
                        ["userId"] = me["id"],
                        ["legalAdviceId"] = d["legalAdviceId"],
                        ["documentName"] = d["documentName"],
                        ["accepted"] = (d["acceptedBy"] as JArray)?.Any(u => Same(u, me["id"])) ?? false,
                        ["text"] = d["text"],
                        ["textLink"] = d["textLink"]
                    })
                    .Where(d => !onlyNotAccepted || !(bool)d["accepted"])));
            });
            Get(app, Res + "/pdf/legaladvice/{name}", http =>
            {
                http.Caller().RequireUser();
                var document = http.Store().Find("weshare-legal", "documentName", Route(http, "name"));
                return document == null
                    ? Error(404, "Unknown document.")
                    : Results.File(Pdf(Json.Str(document["text"])), "application/pdf", Json.Str(document["documentName"]));
            }, (http, values) => http.Store().Locked(s => s.Find("weshare-legal", "documentName", values["name"]) != null));

            // Pictures: the welcome images, the subcategory icons and each advertisement's photos.
            Get(app, Res + "/images/welcome/{image}", Picture, Mine);
            Get(app, Res + "/images/categories/{category}/subcategory/{image}", Picture, Mine);
            Get(app, Res + "/images/categories/{category}/ads/{ad}/{image}", Picture, Mine);
        }

        // ---- routing: the same paths as Tablon's, for WeShare calls only, tried first

        sealed class WeShareOnly : IRouteConstraint
        {
            public Func<HttpContext, RouteValueDictionary, bool> Also;

            public bool Match(HttpContext http, IRouter route, string routeKey, RouteValueDictionary values, RouteDirection direction) =>
                http == null || http.Request.Headers["weshare"].ToString() == "true" || (Also != null && Also(http, values));
        }

        static void Map(IEndpointRouteBuilder app, string method, string pattern, Delegate handler, Func<HttpContext, RouteValueDictionary, bool> also = null)
        {
            var route = app.Map(RoutePatternFactory.Parse(pattern, null, new { weshare = new WeShareOnly { Also = also } }), handler)
                .WithMetadata(new HttpMethodMetadata(new[] { method }))
                .WithOrder(-1);
            if (also == null)
            {
                route.AddEndpointFilter(async (context, next) =>
                {
                    var http = context.HttpContext;
                    http.Response.Headers[TablonArea.CsrfHeader] = TablonArea.CsrfToken(http);
                    return method == "GET" || TablonArea.CsrfValid(http) ? await next(context) : Error(403, "Invalid CSRF token.");
                });
            }
        }

        static void Get(IEndpointRouteBuilder app, string pattern, Func<HttpContext, IResult> handler, Func<HttpContext, RouteValueDictionary, bool> also = null) =>
            Map(app, "GET", pattern, handler, also);

        static void Get(IEndpointRouteBuilder app, string pattern, Func<HttpContext, Task<IResult>> handler) =>
            Map(app, "GET", pattern, handler);

        static void Send(IEndpointRouteBuilder app, string method, string pattern, Func<HttpContext, Task<IResult>> handler) =>
            Map(app, method, pattern, handler);

        static void Send(IEndpointRouteBuilder app, string method, string pattern, Func<HttpContext, IResult> handler) =>
            Map(app, method, pattern, handler);

        static string Route(HttpContext http, string key) => Convert.ToString(http.Request.RouteValues[key], CultureInfo.InvariantCulture);

        static JObject Ad(HttpContext http) => http.Store().Find(Ads, Route(http, "id"));

        static IEnumerable<JObject> All(Store store, string collection) => store.Collection(collection).OfType<JObject>();

        static bool Same(JToken a, JToken b) => Json.Same(a, b);

        static IResult Error(int status, string message) =>
            Rest.Json(new JObject { ["code"] = status.ToString(CultureInfo.InvariantCulture), ["error"] = message, ["message"] = message }, status);

        // The token itself goes in the header of every answer (Map).
        static IResult Csrf(HttpContext http) => Rest.Json(new JObject());

        // ---- users

        /// <summary>The caller's WeShare profile; a signed-in user without one gets it made from their INET record.</summary>
        static JObject Me(HttpContext http)
        {
            var user = http.Caller().RequireUser();
            var store = http.Store();
            var name = Json.Str(user["username"]);
            if (store.Find("weshare-users", "username", name) is JObject me)
            {
                me["image"] = Photo(store, me);
                return me;
            }
            var country = Json.Str((user["countryIdList"] as JArray)?.FirstOrDefault()) ?? "ES";
            return store.Add("weshare-users", new JObject
            {
                ["image"] = Photo(store, user),
                ["username"] = name,
                ["name"] = $"{user["firstName"]} {user["lastName"]}".Trim(),
                ["firstName"] = user["firstName"],
                ["lastName"] = user["lastName"],
                ["email"] = user["email"],
                ["idPaisOrigen"] = country,
                ["country"] = new JObject { ["id"] = country, ["countryID"] = country, ["code"] = country }
            });
        }

        static JObject User(Store store, JToken id) => store.Find("weshare-users", id);

        /// <summary>WeShare users are employees: their image is the INET profile photo (updateUserPhoto).</summary>
        static JToken Photo(Store store, JObject user) => (Users.Find(store, Json.Str(user?["username"]))?["photoMedia"] as JObject)?["url"];

        // ---- answers

        /// <summary>The advertisement as the app reads it: its category and subcategory in full, its creator, the seats
        /// taken by approved and confirmed requests, the free seats, whether it expired and the caller's request state.</summary>
        static JObject View(Store store, JObject ad, JObject me)
        {
            var view = (JObject)ad.DeepClone();
            var category = Category(store, Json.Str(ad["category"]?["id"]));
            if (category != null)
            {
                view["category"] = new JObject { ["id"] = category["id"], ["name"] = category["name"] };
                view["subcategory"] = (category["subcategories"] as JArray)?.FirstOrDefault(s => Same(s["key"], ad["subcategory"]?["key"]))?.DeepClone();
            }
            var creator = User(store, ad["creationUser"]?["id"]);
            view["creationUser"] = creator?.DeepClone() ?? ad["creationUser"]?.DeepClone();
            view["userImage"] = Photo(store, creator);
            var taken = Taken(store, ad);
            view["occupiedVacancies"] = taken;
            view["availablesVacancies"] = (Json.Int(ad["vacancies"]) ?? 0) - taken;
            view["expired"] = Expired(ad);
            view["state"] = All(store, Books)
                .Where(b => Same(b["advertisementId"], ad["id"]) && Same(b["userId"], me["id"]) && Json.Str(b["type"]) == "STANDAR")
                .OrderByDescending(b => Json.Long(b["creationDate"]))
                .Select(b => b["state"])
                .FirstOrDefault();
            return view;
        }

        /// <summary>A request as the app reads it: the requester's name and photo, and the advertisement it asks for.</summary>
        static JObject BookView(Store store, JObject book, JObject me)
        {
            var view = (JObject)book.DeepClone();
            var requester = User(store, book["userId"]);
            view["userName"] = requester?["name"];
            view["userImage"] = Photo(store, requester);
            var ad = store.Find(Ads, book["advertisementId"]);
            view["advertisement"] = ad == null ? null : View(store, ad, me);
            return view;
        }

        static int Taken(Store store, JObject ad) => All(store, Books)
            .Where(b => Same(b["advertisementId"], ad["id"]) && Json.Str(b["state"]) is "APPROVED" or "CONFIRMED")
            .Sum(b => Json.Int(b["numberOfPeople"]) ?? 1);

        static bool Expired(JObject ad) => Json.Long(ad["expiryDate"]) is long end && end < Now;

        static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        static JObject Category(Store store, string id) => store.Find("weshare-categories", id);

        static JObject Paging(HttpContext http)
        {
            var text = http.Request.Query["paging"].ToString();
            var paging = string.IsNullOrEmpty(text) ? new JObject() : Json.Parse(text) as JObject ?? new JObject();
            paging["filter"] ??= new JObject();
            return paging;
        }

        /// <summary>One page {total, results, ...}: pageRequest.start counts pages of pageRequest.limit items; sorted
        /// by pageRequest.sorting [{name, order}].</summary>
        static JObject Page(IEnumerable<JObject> items, JObject paging, Func<JObject, JObject> view)
        {
            var request = paging["pageRequest"] as JObject ?? new JObject();
            IEnumerable<JObject> list = items.ToList();
            foreach (var sort in (request["sorting"] as JArray ?? new JArray()).Reverse())
            {
                var name = Json.Str(sort["name"]);
                Func<JObject, IComparable> key = o => (IComparable)Json.Long(o[name]) ?? Json.Str(o[name]) ?? "";
                list = Json.Str(sort["order"])?.ToUpperInvariant() == "DESC" ? list.OrderByDescending(key) : list.OrderBy(key);
            }
            var all = list.ToList();
            var limit = Math.Max(1, Json.Int(request["limit"]) ?? 20);
            var page = Math.Max(0, Json.Int(request["start"]) ?? 0);
            var pages = (all.Count + limit - 1) / limit;
            var results = all.Skip(page * limit).Take(limit).Select(view).ToList();
            return new JObject
            {
                ["total"] = all.Count,
                ["start"] = page,
                ["currentPage"] = page,
                ["limit"] = limit,
                ["numberOfPages"] = pages,
                ["firstPage"] = page == 0,
                ["lastPage"] = page >= pages - 1,
                ["nextPage"] = page + 1 < pages ? page + 1 : null,
                ["previousPage"] = page > 0 ? page - 1 : null,
                ["empty"] = results.Count == 0,
                ["results"] = new JArray(results)
            };
        }

        // ---- search

        static bool InCategory(JObject ad, JObject filter)
        {
            var category = Json.Str(filter["idCategory"] ?? filter["categoryId"]);
            return string.IsNullOrEmpty(category) || Same(ad["category"]?["id"], category);
        }

        /// <summary>The live advertisements the filter asks for: category, words, subcategories, free seats and field filters.</summary>
        static IEnumerable<JObject> Search(Store store, JObject filter)
        {
            var words = (Json.Str(filter["keywords"]) ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var subcategories = (filter["subcategoryKeys"] as JArray)?.Select(Json.Str).ToList();
            var seats = Json.Int(filter["availablesVacancies"]);
            var fields = (filter["fieldFilters"] as JArray ?? new JArray()).OfType<JObject>().ToList();
            return All(store, Ads).Where(ad =>
                !Expired(ad) && (Json.Bool(ad["activated"]) ?? true) && InCategory(ad, filter)
                && (Json.IsNull(filter["advertisementId"]) || Same(ad["id"], filter["advertisementId"]))
                && words.All(w => $"{ad["title"]} {ad["description"]}".Contains(w, StringComparison.OrdinalIgnoreCase))
                && (subcategories == null || subcategories.Contains(Json.Str(ad["subcategory"]?["key"])))
                && (seats == null || (Json.Int(ad["vacancies"]) ?? 0) - Taken(store, ad) >= seats)
                && fields.All(f => FieldMatches(ad, f)));
        }

        static JObject Field(JObject ad, string key) =>
            (ad["additionalFields"] as JArray)?.OfType<JObject>().FirstOrDefault(c => Json.Str(c["field"]?["key"]) == key);

        static bool FieldMatches(JObject ad, JObject filter)
        {
            var key = Json.Str(filter["key"]);
            var value = filter["value"];
            var field = Field(ad, key);
            var data = field?["data"];
            switch (Json.Str(filter["type"]))
            {
                case "MAP":
                    return Point(Json.Str(data)) is double[] at && Point(Json.Str(value?["point"])) is double[] from
                        && Kilometres(at, from) <= (Json.Double(value["distance"]) ?? 0);
                case "TIME":
                    // The hour of the day between the hours of fromDate and toDate (toDate may be the next midnight).
                    if (!(Json.Long(data) is long time && Json.Long(value?["fromDate"]) is long start && Json.Long(value?["toDate"]) is long end))
                    {
                        return false;
                    }
                    const long day = 86400000;
                    return ((time % day) - (start % day) + day) % day <= end - start;
                case "DATE":
                    return DateMatches(ad, key, Json.Long(value?["fromDate"]) ?? long.MinValue, Json.Long(value?["toDate"]) ?? long.MaxValue);
                case "CHECK":
                    return (Json.Bool(data) ?? false) == (Json.Bool(value) ?? false);
                case "COMBO":
                    var wanted = (value as JArray ?? new JArray()).Select(Json.Str).ToList();
                    return (field?["options"] as JArray)?.Any(o => wanted.Contains(Json.Str(o["key"]))) ?? false;
                default:
                    return true;
            }
        }

        /// <summary>A usual trip falls on its week days ("L".."D"); an activity from its start to its end date; any
        /// other date by its day.</summary>
        static bool DateMatches(JObject ad, string key, long from, long to)
        {
            if (Json.Bool(Field(ad, "usualRoute")?["data"]) == true)
            {
                var days = (Field(ad, "usualRouteDays")?["options"] as JArray ?? new JArray()).Select(o => Json.Str(o["key"])).ToList();
                for (var day = DateTimeOffset.FromUnixTimeMilliseconds(from).UtcDateTime.Date; day < DateTimeOffset.FromUnixTimeMilliseconds(to).UtcDateTime && day.Year < 9999; day = day.AddDays(1))
                {
                    if (days.Contains("DLMXJVS"[(int)day.DayOfWeek].ToString()))
                    {
                        return true;
                    }
                }
                return false;
            }
            if (!(Json.Long(Field(ad, key)?["data"]) is long start))
            {
                return false;
            }
            var end = key == "startDate" ? Json.Long(Field(ad, "endDate")?["data"]) ?? start : start;
            return start < to && end >= from;
        }

        static double[] Point(string text)
        {
            var parts = (text ?? "").Split(',');
            return parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng) ? new[] { lat, lng } : null;
        }

        static double Kilometres(double[] a, double[] b)
        {
            double Rad(double d) => d * Math.PI / 180;
            var h = Math.Pow(Math.Sin(Rad(b[0] - a[0]) / 2), 2) + Math.Cos(Rad(a[0])) * Math.Cos(Rad(b[0])) * Math.Pow(Math.Sin(Rad(b[1] - a[1]) / 2), 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(h));
        }

        /// <summary>The requests the filter asks for: on an advertisement of the caller every request, else the
        /// caller's own (or filter.userId's) requests, newest first unless sorted otherwise.</summary>
        static IEnumerable<JObject> Bookings(Store store, JObject filter, JObject me)
        {
            var adId = filter["advertisementId"];
            var ad = Json.IsNull(adId) ? null : store.Find(Ads, adId);
            var owner = ad != null && Same(ad["creationUser"]?["id"], me["id"]);
            var user = Json.IsNull(filter["userId"]) ? (owner ? null : me["id"]) : filter["userId"];
            return All(store, Books).Where(b =>
                (Json.IsNull(adId) || Same(b["advertisementId"], adId))
                && (user == null || Same(b["userId"], user))
                && (Json.IsNull(adId) ? InCategory(store.Find(Ads, b["advertisementId"]) ?? new JObject(), filter) : true));
        }

        // ---- changes

        /// <summary>Publishes (POST) or edits (PUT, the creator only) an advertisement from the form: its fields, its
        /// new photos (imagesData), replaced photos (updatedImagesData) and removed ones (imagesRemoved).</summary>
        static IResult Save(HttpContext http, JObject ad, JObject form)
        {
            var store = http.Store();
            var me = Me(http);
            if (http.Request.Method == "PUT" && (ad == null || !Same(ad["creationUser"]?["id"], me["id"])))
            {
                return Error(404, "Unknown advertisement.");
            }
            var category = Category(store, Json.Str(form?["category"]?["id"]));
            var vacancies = Json.Int(form?["vacancies"]) ?? 0;
            var missing = form == null || category == null ? "category"
                : string.IsNullOrWhiteSpace(Json.Str(form["title"])) ? "title"
                : vacancies < 1 ? "vacancies"
                : (category["required"] as JArray)?.Select(Json.Str).FirstOrDefault(k => string.IsNullOrWhiteSpace(Json.Str(Field(form, k)?["data"])));
            if (missing != null)
            {
                return Error(400, $"The field {missing} is required.");
            }
            if (Json.Long(form["expiryDate"]) is long end && end < Now)
            {
                return Error(400, "The advertisement would end in the past.");
            }
            if (ad != null && vacancies < Taken(store, ad))
            {
                return Error(409, "There are more approved seats than vacancies.");
            }
            ad ??= store.Add(Ads, new JObject
            {
                ["creationDate"] = Now,
                ["creationUser"] = new JObject { ["id"] = me["id"] },
                ["activated"] = true
            });
            foreach (var name in new[] { "title", "description", "city", "postalCode", "address", "contactPerson", "email", "phoneNumber",
                "language", "type", "country", "vacancies", "expiryDate", "location", "additionalFields", "subcategory" })
            {
                ad[name] = form[name]?.DeepClone();
            }
            ad["category"] = new JObject { ["id"] = category["id"] };
            ad["modificationDate"] = Now;

            var kept = (ad["images"]?["collection"] as JArray ?? new JArray()).Select(Json.Str)
                .Except((form["imagesRemoved"] as JArray ?? new JArray()).Select(Json.Str)).ToList();
            foreach (var image in (form["updatedImagesData"] as JObject ?? new JObject()).Properties().Where(p => kept.Contains(p.Name)))
            {
                store.Find(Images, image.Name)["data"] = Base64(Json.Str(image.Value));
            }
            foreach (var data in (form["imagesData"] as JArray ?? new JArray()).Select(Json.Str))
            {
                kept.Add(Json.Str(store.Add(Images, new JObject { ["advertisementId"] = ad["id"], ["data"] = Base64(data) })["id"]));
            }
            ad["images"] = new JObject { ["collection"] = new JArray(kept), ["mainIndex"] = form["images"]?["mainIndex"] ?? (kept.Count > 0 ? 0 : null) };
            return Rest.Json(View(store, ad, me));
        }

        static string Base64(string data) => data?.Substring(data.IndexOf(',') + 1);

        /// <summary>Asks for seats (books/new) or, with an express id, for the same seats on every trip found: never on
        /// the caller's own or an expired advertisement, nor for more people than its free seats.</summary>
        static IResult Request(HttpContext http, JArray wanted, string expressId)
        {
            var store = http.Store();
            var me = Me(http);
            var made = new JArray();
            foreach (var request in (wanted ?? new JArray()).OfType<JObject>())
            {
                var ad = store.Find(Ads, request["advertisementId"]);
                var people = Json.Int(request["numberOfPeople"]) ?? 1;
                var type = Json.Str(request["type"]) ?? "STANDAR";
                if (expressId != null && (ad == null || Same(ad["creationUser"]?["id"], me["id"])))
                {
                    continue;
                }
                if (ad == null || Expired(ad))
                {
                    return Error(404, "Unknown advertisement.");
                }
                if (Same(ad["creationUser"]?["id"], me["id"]))
                {
                    return Error(409, "You cannot request your own advertisement.");
                }
                if (people < 1 || people > (Json.Int(ad["vacancies"]) ?? 0) - Taken(store, ad))
                {
                    return Error(409, "There are not so many free seats.");
                }
                var book = store.Add(Books, new JObject
                {
                    ["advertisementId"] = ad["id"],
                    ["categoryId"] = ad["category"]?["id"],
                    ["userId"] = me["id"],
                    ["type"] = type,
                    ["numberOfPeople"] = people,
                    ["state"] = "PENDING",
                    ["expressId"] = expressId,
                    ["language"] = request["language"],
                    ["creationDate"] = Now
                });
                made.Add(BookView(store, book, me));
            }
            return Rest.Json(made);
        }

        /// <summary>approve / reject by the advertisement's creator (approval takes free seats); confirm by the requester
        /// of an approved request (an express one drops its other requests).</summary>
        static IResult Decide(HttpContext http, string action)
        {
            var store = http.Store();
            var me = Me(http);
            var book = store.Find(Books, Route(http, "id"));
            var ad = book == null ? null : store.Find(Ads, book["advertisementId"]);
            var allowed = action == "confirm" ? Same(book?["userId"], me["id"]) : Same(ad?["creationUser"]?["id"], me["id"]);
            if (ad == null || !allowed)
            {
                return Error(404, "Unknown request.");
            }
            var state = Json.Str(book["state"]);
            switch (action)
            {
                case "approve":
                    if (state is "APPROVED" or "CONFIRMED")
                    {
                        return Error(409, "The request is already approved.");
                    }
                    if ((Json.Int(book["numberOfPeople"]) ?? 1) > (Json.Int(ad["vacancies"]) ?? 0) - Taken(store, ad))
                    {
                        return Error(409, "There are not so many free seats.");
                    }
                    book["state"] = "APPROVED";
                    break;
                case "reject":
                    book["state"] = "REJECTED";
                    break;
                default:
                    if (state != "APPROVED")
                    {
                        return Error(409, "Only an approved request can be confirmed.");
                    }
                    book["state"] = "CONFIRMED";
                    if (!Json.IsNull(book["expressId"]))
                    {
                        All(store, Books).Where(b => b != book && Same(b["expressId"], book["expressId"])).ToList().ForEach(b => b.Remove());
                    }
                    break;
            }
            return Rest.Json(BookView(store, book, me));
        }

        static IResult Keep(HttpContext http, string collection, JObject args, string required)
        {
            if (Ad(http) == null)
            {
                return Error(404, "Unknown advertisement.");
            }
            if (string.IsNullOrWhiteSpace(Json.Str(args[required])))
            {
                return Error(400, $"The field {required} is required.");
            }
            args["advertisementId"] = Route(http, "id");
            args["userId"] = Me(http)["id"];
            args["date"] = Now;
            http.Store().Add(collection, args);
            return Rest.Json(new JObject { ["sent"] = true });
        }

        // ---- files

        // Routing runs before a request takes the store's Gate, hence Locked.
        static bool Mine(HttpContext http, RouteValueDictionary values) => http.Store().Locked(s => s.Find(Images, values["image"]) != null);

        static IResult Picture(HttpContext http)
        {
            var image = http.Store().Find(Images, Route(http, "image"));
            var ad = Route(http, "ad");
            return image == null || (!string.IsNullOrEmpty(ad) && !Same(image["advertisementId"], ad))
                ? Error(404, "Unknown image.")
                : Results.File(Convert.FromBase64String(Json.Str(image["data"])), Json.Str(image["data"]).StartsWith("iVBOR") ? "image/png" : "image/jpeg");
        }

        /// <summary>A one-page PDF showing the text.</summary>
        static byte[] Pdf(string text)
        {
            var line = (text ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            var content = $"BT /F1 12 Tf 40 800 Td ({line}) Tj ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {Encoding.Latin1.GetByteCount(content)} >>\nstream\n{content}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = Encoding.Latin1.GetByteCount(pdf.ToString());
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }
    }
}
