// Stand-in for the app's back-ends: the account side of INET (password recovery, candidates, first run,
// legal terms, profile photo, push inbox, public area). Seeds: data/account-*.json.
// - OIM user services (012 UserService, INET host): GET /api/user/{user} (the user's OIM data), POST form
//   /api/user/{user}/sendPIN deliveryType=EMAIL|SMS (a new PIN is kept in account-pins and "sent": the server
//   prints the message it would mail), PUT json /api/user/{user}/changePassword {password, pin} (the PIN last sent
//   and the password rules of the user's cpType: 8 characters for "0", else 12, a lower, an upper case letter and a
//   digit; the new password is the user's sign-in password), GET /api/user/supportcontact?country, /api/user/countries.
// - Candidates portal (012 CandidatesService, candidates.endpointCandidates): login, registro-usuario (usuarioInet =
//   the JSON of the filter), recuperar-password, categorias get-mercados/-regiones/-provincias/-ciudades/-prefijos
//   (account-candidates-places: each place names its kind and parent).
// - GraphQL (siteId inet): contents(searchTerms {structureId}) and content(id) of account-contents (other structures
//   go on to the areas chained before), userLegalAdvices (the caller's advices with their accepted state; document links
//   absolute), userAcceptsLegalAdvices(userLegalAdviceId), updateUserPhoto(photoMedia {id}) (multipart upload: the
//   file BoostTheChangeArea's endpoint kept in <siteId>-media is served at /inetgeco/1/media/profile/{id}.{siteId}).
// - Push inbox (016 PushManager, push.messagingUrl): /{version}/app/{appKey}/device/{deviceKey}/notification GET
//   (max, page = the next offset, isRead=false: the unread ones only, else all), PUT ?notificationKey (read), DELETE
//   ?notificationKey (removed); POST /{version}/app/{appKey}/device registers a device for the user its alias names
//   (its deviceKey; a known key is registered again), DELETE .../device/{deviceKey} removes it. A device is given the
//   notifications of the user it was registered for (account-notifications' userId).
// - Public area (no sign-in): /inet/public/landing-{lang}.json, about-us-{lang}.json, /inet/public/stores (brandId,
//   countryId, term, offset, count) and the public news /inetgeco/1/public/graphql/content/list and /content.
// - Consent (cookie preferences, 011 SolviTroService's CMP SDK, solviTro.android): GET /consent/{domainIdentifier}/
//   {language}?deviceId (account-consent-<domain>: banner, preferenceCenter) and POST /consent/{domain}/receipts.
// - Legal documents: GET /documents/inet/legal/{file} (an advice's media.url) is a one-page PDF of that advice.
// - QR pass: GET /inet/pass/{file} (the qr content's pkpassUrl) builds the caller's .pkpass from account-passes, its
//   webServiceURL the pass web service (015 PassBookRest, authorization "AndroidPass <the pass's authenticationToken>")
//   under /inet/pass: POST|DELETE /v1/devices/{device}/registrations/{passType}/{serial} (account-pass-registrations),
//   GET /v1/devices/{device}/registrations/{passType}?passesUpdatedSince={tag} (the serial numbers of the device's
//   passes when their tag, a hash of their content, is not that tag; 204 when none), GET /v1/passes/{passType}/{serial}.
// - Profile menu: the items of account-layouts (My card, /qr, PIN-protected) join LiferayArea's layouts at start.

using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    /// <summary>
    /// Serves the account side of the app from the shared store's JSON collections. Resolvers adds
    /// GraphQL fields, and two of them are chained in front of the resolver already registered
    /// under the same name. Endpoints copies account-layouts into layouts and then maps the REST
    /// routes for OIM, the pass, the candidates portal, the inbox, consent and the public area.
    /// Handlers read and change the stored JObjects in place, so a PIN, device, receipt or pass
    /// registration written by one request is what the next request finds. Each call to Endpoints
    /// appends the account layouts to layouts again.
    /// </summary>
    public sealed class AccountArea : IArea
    {
        const string Contents = "account-contents";
        const string Advices = "account-legal-advices";
        const string Pins = "account-pins";
        const string Candidates = "account-candidates";
        const string Places = "account-candidates-places";
        const string Notifications = "account-notifications";
        const string Devices = "account-devices";
        const string Stores = "account-stores";
        const string PhotoPath = "/inetgeco/1/media/profile/";
        static readonly Random Random = new Random();

        public void Resolvers(Schema schema)
        {
            Chain(schema, "contents", call =>
            {
                var structureId = Json.Str((call.Arg("searchTerms") as JObject)?["structureId"]);
                var mine = call.Store.Collection(Contents).OfType<JObject>().Where(c => Json.Str(c["structureId"]) == structureId).ToList();
                return mine.Count == 0 ? null : call.List(mine.OrderByDescending(c => Json.Str(c["publishDate"])).Select(View));
            });
            Chain(schema, "content", call => call.Store.Find(Contents, call.Str("id")) is JObject c ? View(c) : null);

            schema.Query("userLegalAdvices", call =>
            {
                var me = Json.Str(call.User["id"]);
                return new JArray(call.Store.Collection(Advices).OfType<JObject>().Where(a => Json.Str(a["userId"]) == me)
                    .Select(a => { var copy = (JObject)a.DeepClone(); copy["media"]["url"] = Absolute(call.Caller.Http, Json.Str(a["media"]["url"])); return copy; }));
            });
            schema.Mutation("userAcceptsLegalAdvices", call =>
            {
                var me = Json.Str(call.User["id"]);
                var ids = (call.Arg("userLegalAdviceId") as JArray ?? new JArray(call.Arg("userLegalAdviceId"))).Select(Json.Str).ToList();
                var advices = call.Store.Collection(Advices).OfType<JObject>().Where(a => ids.Contains(Json.Str(a["id"])) && Json.Str(a["userId"]) == me).ToList();
                if (advices.Count == 0 || advices.Count != ids.Count)
                {
                    return false;
                }
                advices.ForEach(a => a["accepted"] = true);
                return true;
            });
            schema.Mutation("updateUserPhoto", call =>
            {
                var user = call.User;
                // The app's MediaInfo has no JSON name: its field arrives as "Id".
                var input = call.Arg("photoMedia") as JObject;
                var mediaId = Json.Str(input?.GetValue("id", StringComparison.OrdinalIgnoreCase));
                var media = call.Store.Collection(MediaOf(call.Caller.Http)).OfType<JObject>().FirstOrDefault(m => Json.Str(m["id"]) == mediaId)
                    ?? throw new GraphQLFault("Argument \"photoMedia\" names no uploaded file.");
                var photo = new JObject { ["id"] = mediaId, ["url"] = Absolute(call.Caller.Http, PhotoPath + mediaId + "." + (call.Caller.Http?.Request.Headers["siteId"].ToString() is string site && site != "" ? site : "inetgeco")) };
                user["photoMediaId"] = mediaId;
                user["photoMedia"] = photo;
                return Users.Public(user);
            });
        }

        public void Endpoints(IEndpointRouteBuilder app)
        {
            // The profile menu's own items (the QR card, PIN-protected) join the portal's layouts (LiferayArea).
            var seed = app.ServiceProvider.GetRequiredService<Store>();
            foreach (var layout in seed.Collection("account-layouts").ToList())
            {
                seed.Collection("layouts").Add(layout.DeepClone());
            }
            Oim(app);
            Pass(app);
            CandidatesPortal(app);
            Inbox(app);
            Consent(app);
            Public(app);
            // A legal document (an advice's media.url): a one-page PDF holding the advice's title and version.
            app.MapGet("/documents/inet/legal/{file}", (HttpContext http, string file) =>
            {
                var advice = http.Store().Collection(Advices).OfType<JObject>().FirstOrDefault(a => Json.Str(a["media"]?["url"])?.EndsWith("/" + file) == true);
                return advice == null ? Results.NotFound() : Results.Bytes(Pdf($"{advice["legalAdvice"]?["typeDescription"]} (version {advice["version"]})"), "application/pdf", file);
            });
            // A profile photo: {media id}.{site} (the upload kept in the <site>-media collection).
            app.MapGet(PhotoPath + "{file}", (HttpContext http, string file) =>
            {
                var media = http.Store().Collection(Path.GetExtension(file).TrimStart('.') + "-media").OfType<JObject>().FirstOrDefault(m => Json.Str(m["id"]) == Path.GetFileNameWithoutExtension(file));
                return media == null ? Results.NotFound() : Results.Bytes(Convert.FromBase64String(Json.Str(media["data"])), Json.Str(media["mimetype"]) ?? "image/jpeg");
            });
        }

        // The collection BoostTheChangeArea's multipart endpoint keeps a site's uploads in.
        static string MediaOf(HttpContext http) =>
            (http?.Request.Headers["siteId"].ToString() is string site && site != "" ? site : "inetgeco") + "-media";

        // A path on the host the request came to, as a full address (the documents' links are absolute).
        static string Absolute(HttpContext http, string path) =>
            http == null || path == null || path.Contains("://") ? path
                : $"{http.Request.Scheme}://{http.Request.Host}" + (http.Items[ServerHost.VirtualHost] is string host ? "/" + host : "") + path;

        static byte[] Pdf(string text)
        {
            var content = "BT /F1 18 Tf 72 720 Td (" + text.Replace("\\", "").Replace("(", "[").Replace(")", "]") + ") Tj ET";
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new System.Text.StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append(o.ToString("D10") + " 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return System.Text.Encoding.ASCII.GetBytes(pdf.ToString());
        }

        // ---- OIM ----

        static void Oim(IEndpointRouteBuilder app)
        {
            app.MapGet("/api/user/countries", (HttpContext http) => Rest.Json(http.Store().Collection("account-countries")));

            app.MapGet("/api/user/supportcontact", (HttpContext http) =>
            {
                var contacts = http.Store().Collection("account-support").OfType<JObject>().ToList();
                var country = http.Request.Query["country"].ToString();
                var contact = contacts.FirstOrDefault(c => Json.Str(c["countryId"]) == country) ?? contacts.FirstOrDefault(c => Json.Str(c["countryId"]) == "*");
                return Rest.Json(new JObject { ["contact"] = contact?["contact"] });
            });

            app.MapGet("/api/user/{userName}", (HttpContext http, string userName) =>
            {
                var user = Users.Find(http.Store(), userName);
                if (user == null)
                {
                    return Rest.Json(new JObject { ["userValid"] = false, ["error"] = "USER_NOT_FOUND", ["message"] = "Unknown user." }, StatusCodes.Status404NotFound);
                }
                return Rest.Json(new JObject
                {
                    ["userValid"] = true,
                    ["login"] = user["username"],
                    ["name"] = user["firstName"],
                    ["lastName"] = user["lastName"],
                    ["mail"] = user["email"],
                    ["mobile"] = user["mobile"],
                    ["country"] = (user["countryIdList"] as JArray)?.FirstOrDefault(),
                    ["cpType"] = user["cpType"] ?? "0"
                });
            });

            app.MapPost("/api/user/{userName}/sendPIN", async (HttpContext http, string userName) =>
            {
                var args = await Rest.Args(http);
                var store = http.Store();
                var user = Users.Find(store, userName);
                var type = Json.Str(args["deliveryType"]);
                var to = type == "EMAIL" ? Json.Str(user?["email"]) : type == "SMS" ? Json.Str(user?["mobile"]) : null;
                if (user == null || string.IsNullOrEmpty(to))
                {
                    return Rest.Json(new JObject { ["sent"] = false, ["error"] = "NO_CONTACT", ["message"] = "No address to send the PIN to." }, StatusCodes.Status400BadRequest);
                }
                var pin = Random.Next(100000, 1000000).ToString();
                var pins = store.Collection(Pins);
                pins.OfType<JObject>().Where(p => Json.Str(p["user"]) == Json.Str(user["username"])).ToList().ForEach(p => p.Remove());
                pins.Add(new JObject { ["user"] = user["username"], ["pin"] = pin, ["deliveryType"] = type, ["to"] = to, ["sentDate"] = DateTime.UtcNow.ToString("o") });
                Console.WriteLine($"{type} to {to}: your PIN to reset the password of {user["username"]} is {pin}");
                return Rest.Json(new JObject { ["sent"] = true });
            });

            app.MapPut("/api/user/{userName}/changePassword", async (HttpContext http, string userName) =>
            {
                var body = await Rest.Body(http) as JObject ?? new JObject();
                var store = http.Store();
                var user = Users.Find(store, userName);
                var sent = store.Collection(Pins).OfType<JObject>().FirstOrDefault(p => Json.Str(p["user"]) == Json.Str(user?["username"]));
                if (user == null || sent == null || Json.Str(sent["pin"]) != Json.Str(body["pin"]))
                {
                    return Rest.Json(new JObject { ["changed"] = false, ["error"] = "INVALID_PIN", ["message"] = "The PIN is not the one sent." }, StatusCodes.Status400BadRequest);
                }
                var password = Json.Str(body["password"]) ?? "";
                var minimum = Json.Str(user["cpType"] ?? "0") == "0" ? 8 : 12;
                if (password.Length < minimum || !password.Any(char.IsLower) || !password.Any(char.IsUpper) || !password.Any(char.IsDigit))
                {
                    return Rest.Json(new JObject { ["changed"] = false, ["error"] = "PASSWORD_POLICY", ["message"] = "The password does not follow the rules." }, StatusCodes.Status400BadRequest);
                }
                user["password"] = password;
                sent.Remove();
                return Rest.Json(new JObject { ["changed"] = true });
            });
        }

        // ---- QR pass ----

        // The signed-in user's pass (account-passes: the pass.json of each user's card) as a .pkpass: pass.json,
        // manifest.json (SHA-1 of each file) and signature (detached CMS over the manifest, by a certificate made at
        // start whose subject holds UID = passTypeIdentifier and OU = teamIdentifier, as 015 PassManager checks).
        static void Pass(IEndpointRouteBuilder app)
        {
            app.MapGet("/inet/pass/{file}", (HttpContext http, string file) =>
            {
                var user = http.Caller().RequireUser();
                var pass = http.Store().Collection("account-passes").OfType<JObject>().FirstOrDefault(p => Json.Str(p["userId"]) == Json.Str(user["id"]) && Json.Str(p["file"]) == file);
                return pass == null ? Results.NotFound() : Pkpass(http, pass);
            });

            const string Registration = "/inet/pass/v1/devices/{device}/registrations/{passType}/{serial}";
            app.MapPost(Registration, (HttpContext http, string device, string passType, string serial) =>
            {
                if (Authorized(http, passType, serial) == null)
                {
                    return Results.Unauthorized();
                }
                var known = Registrations(http, device, passType).Any(r => Json.Str(r["serialNumber"]) == serial);
                if (!known)
                {
                    http.Store().Collection("account-pass-registrations").Add(new JObject { ["deviceId"] = device, ["passTypeIdentifier"] = passType, ["serialNumber"] = serial });
                }
                return Results.StatusCode(known ? StatusCodes.Status200OK : StatusCodes.Status201Created);
            });
            app.MapDelete(Registration, (HttpContext http, string device, string passType, string serial) =>
            {
                if (Authorized(http, passType, serial) == null)
                {
                    return Results.Unauthorized();
                }
                Registrations(http, device, passType).Where(r => Json.Str(r["serialNumber"]) == serial).ToList().ForEach(r => r.Remove());
                return Results.Ok();
            });
            // Apple's pass web service answers this request with only the serial numbers of the
            // passes updated since the given tag. This stub hashes all of the device's registered
            // passes of that type into a single tag, so any change to one of them returns every
            // registered serial. An unchanged set, or no passes at all, gives 204 as Apple's
            // protocol does.
            app.MapGet("/inet/pass/v1/devices/{device}/registrations/{passType}", (HttpContext http, string device, string passType) =>
            {
                var serials = Registrations(http, device, passType).Select(r => Json.Str(r["serialNumber"])).ToList();
                var passes = http.Store().Collection("account-passes").OfType<JObject>().Where(p => Json.Str(p["pass"]["passTypeIdentifier"]) == passType && serials.Contains(Json.Str(p["pass"]["serialNumber"]))).ToList();
                var tag = Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(string.Concat(passes.Select(p => p["pass"].ToString()))))).ToLowerInvariant();
                return passes.Count == 0 || tag == http.Request.Query["passesUpdatedSince"] ? Results.NoContent()
                    : Rest.Json(new JObject { ["serialNumbers"] = new JArray(passes.Select(p => p["pass"]["serialNumber"])), ["lastUpdated"] = tag });
            });
            // Apple's protocol answers 304 Not Modified when the pass has not changed since the
            // request's If-Modified-Since header. This stub ignores that header and sends no
            // Last-Modified, so every authorized request rebuilds, re-signs and returns the whole
            // .pkpass.
            app.MapGet("/inet/pass/v1/passes/{passType}/{serial}", (HttpContext http, string passType, string serial) =>
                Authorized(http, passType, serial) is JObject pass ? Pkpass(http, pass) : Results.Unauthorized());
        }

        static IEnumerable<JObject> Registrations(HttpContext http, string device, string passType) =>
            http.Store().Collection("account-pass-registrations").OfType<JObject>().Where(r => Json.Str(r["deviceId"]) == device && Json.Str(r["passTypeIdentifier"]) == passType);

        // The pass of that type and serial number when the request carries its authentication token, else null.
        static JObject Authorized(HttpContext http, string passType, string serial) =>
            http.Store().Collection("account-passes").OfType<JObject>().FirstOrDefault(p => Json.Str(p["pass"]["passTypeIdentifier"]) == passType && Json.Str(p["pass"]["serialNumber"]) == serial
                && http.Request.Headers.Authorization.ToString() == "AndroidPass " + Json.Str(p["pass"]["authenticationToken"]));

        static IResult Pkpass(HttpContext http, JObject pass)
        {
            var json = (JObject)pass["pass"].DeepClone();
            json["webServiceURL"] = Absolute(http, "/inet/pass");
            var files = new Dictionary<string, byte[]> { ["pass.json"] = System.Text.Encoding.UTF8.GetBytes(json.ToString()) };
            var manifest = new JObject(files.Select(f => new JProperty(f.Key, Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(f.Value)).ToLowerInvariant())));
            files["manifest.json"] = System.Text.Encoding.UTF8.GetBytes(manifest.ToString());
            files["signature"] = Sign(files["manifest.json"], Json.Str(json["passTypeIdentifier"]), Json.Str(json["teamIdentifier"]));
            using var zip = new MemoryStream();
            using (var archive = new System.IO.Compression.ZipArchive(zip, System.IO.Compression.ZipArchiveMode.Create, true))
            {
                foreach (var f in files)
                {
                    using var entry = archive.CreateEntry(f.Key).Open();
                    entry.Write(f.Value);
                }
            }
            return Results.Bytes(zip.ToArray(), "application/vnd.apple.pkpass");
        }

        /// <summary>
        /// An Apple Wallet signature relies on a pass type certificate issued by Apple plus the
        /// WWDR intermediate. This stub instead signs with a self-signed certificate, whose issuer
        /// and subject are the same name, built from a fresh 2048-bit RSA key on every call. Each
        /// download therefore carries a different certificate, and a verifier that checks Apple's
        /// chain rejects it.
        /// </summary>
        static byte[] Sign(byte[] manifest, string passTypeId, string team)
        {
            var keys = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
            keys.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(new Org.BouncyCastle.Security.SecureRandom(), 2048));
            var pair = keys.GenerateKeyPair();
            var name = new Org.BouncyCastle.Asn1.X509.X509Name(
                new List<Org.BouncyCastle.Asn1.DerObjectIdentifier> { Org.BouncyCastle.Asn1.X509.X509Name.UID, Org.BouncyCastle.Asn1.X509.X509Name.CN, Org.BouncyCastle.Asn1.X509.X509Name.OU },
                new List<string> { passTypeId, "Pass Type ID: " + passTypeId, team ?? "" });
            var generator = new Org.BouncyCastle.X509.X509V3CertificateGenerator();
            generator.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            generator.SetPublicKey(pair.Public);
            var certificate = generator.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WITHRSA", pair.Private));
            var cms = new Org.BouncyCastle.Cms.CmsSignedDataGenerator();
            cms.AddSigner(pair.Private, certificate, Org.BouncyCastle.Cms.CmsSignedGenerator.DigestSha256);
            cms.AddCertificates(Org.BouncyCastle.X509.Store.X509StoreFactory.Create("Certificate/Collection", new Org.BouncyCastle.X509.Store.X509CollectionStoreParameters(new[] { certificate })));
            return cms.Generate(new Org.BouncyCastle.Cms.CmsProcessableByteArray(manifest), false).GetEncoded();
        }

        // ---- candidates portal ----

        static void CandidatesPortal(IEndpointRouteBuilder app)
        {
            const string Inet = "/api/jsonws/appweb-portaljoinfashion-portlet.inet/";
            const string Places = "/api/jsonws/appweb-portaljoinfashion-portlet.categorias/";

            app.MapPost(Inet + "login", async (HttpContext http) =>
            {
                var args = await Rest.Args(http);
                var candidate = FindCandidate(http.Store(), Arg(args, "user"));
                if (candidate == null || Json.Str(candidate["password"]) != Arg(args, "password"))
                {
                    return Failure("101", "Wrong e-mail or password.");
                }
                return Rest.Json(new JObject { ["httpCode"] = "200", ["data"] = CandidateData(http.Store(), candidate) });
            });

            app.MapPost(Inet + "registro-usuario", async (HttpContext http) =>
            {
                var args = await Rest.Args(http);
                var filter = Json.Parse(Arg(args, "usuarioInet") ?? "{}") as JObject ?? new JObject();
                var store = http.Store();
                var missing = new[] { "email", "password", "nombre", "apellido1", "mercadoId", "regionId", "provinciaId", "ciudadId" }.FirstOrDefault(k => string.IsNullOrWhiteSpace(Json.Str(filter[k])));
                if (missing != null)
                {
                    return Failure("100", "Field " + missing + " is required.");
                }
                if (FindCandidate(store, Json.Str(filter["email"])) != null)
                {
                    return Failure("102", "There is already a candidate with that e-mail.");
                }
                var candidate = (JObject)filter.DeepClone();
                candidate["id"] = "cand-" + (store.Collection(Candidates).Count + 1);
                store.Collection(Candidates).Add(candidate);
                return Rest.Json(new JObject { ["httpCode"] = "200", ["data"] = CandidateData(store, candidate) });
            });

            app.MapPost(Inet + "recuperar-password", async (HttpContext http) =>
            {
                var args = await Rest.Args(http);
                var candidate = FindCandidate(http.Store(), Arg(args, "email"));
                if (candidate == null)
                {
                    return Failure("103", "No candidate with that e-mail.");
                }
                Console.WriteLine($"EMAIL to {candidate["email"]}: the link to choose a new password of the candidates portal");
                return Rest.Json(new JObject { ["httpCode"] = "200", ["message"] = "sent" });
            });

            foreach (var (path, kind, parent) in new[] { ("get-mercados", "mercado", null), ("get-regiones", "region", "mercadoId"), ("get-provincias", "provincia", "regionId"), ("get-ciudades", "ciudad", "provinciaId"), ("get-prefijos", "prefijo", null) })
            {
                app.MapGet(Places + path, (HttpContext http) =>
                {
                    var parentId = parent == null ? null : http.Request.Query[parent].ToString();
                    var found = http.Store().Collection(AccountArea.Places).OfType<JObject>()
                        .Where(p => Json.Str(p["kind"]) == kind && (parent == null || Json.Str(p["parent"]) == parentId))
                        .Select(p => new JObject { ["codigo"] = p["codigo"], ["denominacion"] = p["denominacion"] });
                    return Rest.Json(new JObject { ["httpCode"] = "200", ["data"] = new JArray(found) });
                });
            }
        }

        // A form field; the login's address ends in "?", so its first field may arrive as "?user".
        static string Arg(JObject args, string name) => Json.Str(args[name] ?? args["?" + name]);

        static JObject FindCandidate(Store store, string email) =>
            string.IsNullOrWhiteSpace(email) ? null : store.Collection(Candidates).OfType<JObject>().FirstOrDefault(c => string.Equals(Json.Str(c["email"]), email.Trim(), StringComparison.OrdinalIgnoreCase));

        static JObject CandidateData(Store store, JObject candidate) => new JObject
        {
            ["nombre"] = candidate["nombre"],
            ["apellido1"] = candidate["apellido1"],
            ["menu"] = store.Collection("account-candidates-menu").DeepClone()
        };

        static IResult Failure(string code, string description) =>
            Rest.Json(new JObject { ["httpCode"] = "400", ["exception"] = new JObject { ["returnCode"] = code, ["description"] = description } });

        // ---- push inbox ----

        static void Inbox(IEndpointRouteBuilder app)
        {
            const string Device = "/{version}/app/{appKey}/device";
            app.MapPost(Device, async (HttpContext http, string appKey) =>
            {
                var device = await Rest.Body(http) as JObject ?? new JObject();
                var known = Registered(http, appKey, Json.Str(device["key"]));
                known?.Remove();
                device["deviceKey"] = known != null ? known["deviceKey"] : "device-" + Guid.NewGuid().ToString("N").Substring(0, 12);
                device["appKey"] = appKey;
                http.Store().Collection(Devices).Add(device);
                return Rest.Json(device);
            });

            app.MapDelete(Device + "/{deviceKey}", (HttpContext http, string appKey, string deviceKey) =>
            {
                var known = Registered(http, appKey, deviceKey);
                known?.Remove();
                return known == null ? Results.NotFound() : Results.Ok();
            });

            app.MapGet(Device + "/{deviceKey}/notification", (HttpContext http, string appKey, string deviceKey) =>
            {
                var query = http.Request.Query;
                var mine = Mine(http, appKey, deviceKey).Where(n => query["isRead"] != "false" || Json.IsNull(n["readDate"]))
                    .OrderByDescending(n => Json.Str(n["deliveryDate"])).ToList();
                var from = int.TryParse(query["page"], out var page) ? page : 0;
                var max = int.TryParse(query["max"], out var m) ? m : 25;
                var items = mine.Skip(from).Take(max).Select(n => { var copy = (JObject)n.DeepClone(); copy.Remove("userId"); copy.Remove("appKey"); return copy; });
                return Rest.Json(new JObject
                {
                    ["notifications"] = new JArray(items),
                    ["nextPage"] = from + max < mine.Count ? (from + max).ToString() : null
                });
            });

            app.MapPut(Device + "/{deviceKey}/notification", (HttpContext http, string appKey, string deviceKey) =>
            {
                var found = Keyed(http, appKey, deviceKey);
                found.Where(n => Json.IsNull(n["readDate"])).ToList().ForEach(n => n["readDate"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'"));
                return found.Count == 0 ? Results.NotFound() : Results.Ok();
            });

            app.MapDelete(Device + "/{deviceKey}/notification", (HttpContext http, string appKey, string deviceKey) =>
            {
                var found = Keyed(http, appKey, deviceKey);
                found.ForEach(n => n.Remove());
                return found.Count == 0 ? Results.NotFound() : Results.Ok();
            });
        }

        static JObject Registered(HttpContext http, string appKey, string deviceKey) =>
            http.Store().Collection(Devices).OfType<JObject>().FirstOrDefault(d => Json.Str(d["appKey"]) == appKey && Json.Str(d["deviceKey"]) == deviceKey);

        static IEnumerable<JObject> Mine(HttpContext http, string appKey, string deviceKey)
        {
            var user = Users.Find(http.Store(), Json.Str(Registered(http, appKey, deviceKey)?["alias"]));
            return http.Store().Collection(Notifications).OfType<JObject>().Where(n => Json.Str(n["appKey"]) == appKey && user != null && Json.Str(n["userId"]) == Json.Str(user["id"]));
        }

        static List<JObject> Keyed(HttpContext http, string appKey, string deviceKey)
        {
            var keys = http.Request.Query["notificationKey"].Select(k => k).ToList();
            return Mine(http, appKey, deviceKey).Where(n => keys.Count == 0 || keys.Contains(Json.Str(n["key"]))).ToList();
        }

        // ---- consent (cookie preferences) ----

        // The consent platform's data of a domain (solviTro.android: storageLocation host, domainIdentifier), what
        // the CMP SDK of 011 SolviTroService loads (initOTSDKData: banner, preference centre with its groups) and the
        // consents a device saved (receipts). shouldShowBanner: the device has saved none yet; each group's Status is
        // the device's last saved value ("active"/"inactive"), else the group's default.
        static void Consent(IEndpointRouteBuilder app)
        {
            app.MapGet("/consent/{domain}/{language}", (HttpContext http, string domain, string language) =>
            {
                var data = http.Store().Document("account-consent-" + domain);
                if (data == null)
                {
                    return Results.NotFound();
                }
                var device = http.Request.Query["deviceId"].ToString();
                var saved = http.Store().Collection("account-consent-receipts").OfType<JObject>().LastOrDefault(r => Json.Str(r["domain"]) == domain && Json.Str(r["deviceId"]) == device);
                var answer = (JObject)data.DeepClone();
                answer["language"] = language;
                answer["shouldShowBanner"] = saved == null;
                foreach (var group in answer["preferenceCenter"]?["groups"]?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
                {
                    if (saved?["consents"]?[Json.Str(group["CustomGroupId"])] is JToken value)
                    {
                        group["Status"] = Json.Bool(value) == true ? "active" : "inactive";
                    }
                }
                return Rest.Json(answer);
            });

            app.MapPost("/consent/{domain}/receipts", async (HttpContext http, string domain) =>
            {
                var receipt = await Rest.Body(http) as JObject;
                if (receipt?["consents"] is not JObject || string.IsNullOrEmpty(Json.Str(receipt["deviceId"])))
                {
                    return Rest.Json(new JObject { ["error"] = "deviceId and consents are required" }, StatusCodes.Status400BadRequest);
                }
                var receipts = http.Store().Collection("account-consent-receipts");
                receipt["domain"] = domain;
                receipt["receiptId"] = "receipt-" + (receipts.Count + 1);
                receipt["date"] = DateTime.UtcNow.ToString("o");
                receipts.Add(receipt);
                return Rest.Json(new JObject { ["receiptId"] = receipt["receiptId"] });
            });
        }

        // ---- public area ----

        static void Public(IEndpointRouteBuilder app)
        {
            app.MapGet("/inet/public/{file}", (HttpContext http, string file) =>
            {
                var match = Regex.Match(file, @"^(landing|about-us)-(\w+)\.json$");
                var document = match.Success ? http.Store().Document("account-public-" + match.Groups[1].Value + "-" + match.Groups[2].Value) : null;
                return document == null ? Results.NotFound() : Rest.Json(document);
            });

            app.MapGet("/inet/public/stores", (HttpContext http) =>
            {
                var query = http.Request.Query;
                var term = query["term"].ToString().Trim();
                var found = http.Store().Collection(Stores).OfType<JObject>()
                    .Where(s => string.IsNullOrEmpty(query["brandId"]) || Json.Str(s["idCad"]) == query["brandId"])
                    .Where(s => string.IsNullOrEmpty(query["countryId"]) || Json.Str(s["countryId"]) == query["countryId"])
                    .Where(s => term.Length == 0 || s.Properties().Any(p => p.Value.Type == JTokenType.String && Json.Str(p.Value).Contains(term, StringComparison.OrdinalIgnoreCase)))
                    .ToList();
                var offset = int.TryParse(query["offset"], out var o) ? o : 0;
                var count = int.TryParse(query["count"], out var c) ? c : found.Count;
                return Rest.Json(new JObject { ["total"] = found.Count, ["results"] = new JArray(found.Skip(offset).Take(count).Select(s => s.DeepClone())) });
            });

            app.MapGet(InetGecoArea.PublicGraphQLPath + "/content/list", (HttpContext http) =>
            {
                var query = http.Request.Query;
                var news = http.Store().Collection(Contents).OfType<JObject>().Where(c => Json.Str(c["structureId"]) == query["structureId"])
                    .OrderByDescending(c => Json.Str(c["publishDate"])).ToList();
                var offset = int.TryParse(query["offset"], out var o) ? o : 0;
                var count = int.TryParse(query["count"], out var c) ? c : news.Count;
                return Rest.Json(new JObject { ["nodes"] = new JArray(news.Skip(offset).Take(count).Select(View)), ["totalCount"] = news.Count });
            });

            app.MapGet(InetGecoArea.PublicGraphQLPath + "/content", (HttpContext http) =>
                http.Store().Find(Contents, http.Request.Query["articleId"].ToString()) is JObject content ? Rest.Json(new JObject { ["content"] = View(content) }) : Results.NotFound());
        }

        // ---- contents ----

        // A stored content as the app selects it: its version under contentVersionScope and current.
        static JObject View(JObject content)
        {
            var copy = (JObject)content.DeepClone();
            copy["current"] = copy["contentVersionScope"]?.DeepClone();
            return copy;
        }

        // Answers with mine (null: not mine) before the resolver registered earlier for the same field.
        static void Chain(Schema schema, string name, Func<Call, JToken> mine)
        {
            schema.Queries.TryGetValue(name, out var next);
            schema.Query(name, call => mine(call) ?? (next != null ? next(call) : call.Default()));
        }
    }
}
