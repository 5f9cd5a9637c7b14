// Stand-in for the app's back-ends: who is calling. A plain stand-in for sign-in: the users and
// their passwords are the seed collection data/users.json ({"username", "password", ...});
// a Basic header is checked against it, a Bearer token must be one this server issued (Tokens).

using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    /// <summary>Thrown when a request needs a signed-in user and has none; answered with 401.</summary>
    public sealed class UnauthorizedException : Exception
    {
        public UnauthorizedException(string message = "Unauthorized") : base(message)
        {
        }
    }

    public static class Users
    {
        public const string Collection = "users";

        /// <summary>The user of that name (case is ignored), or null.</summary>
        public static JObject Find(Store store, string userName)
        {
            if (string.IsNullOrEmpty(userName) || !store.HasCollection(Collection))
            {
                return null;
            }
            return store.Collection(Collection).OfType<JObject>()
                .FirstOrDefault(u => string.Equals(Json.Str(u["username"]), userName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The user when the password is theirs, else null.</summary>
        public static JObject Check(Store store, string userName, string password)
        {
            var user = Find(store, userName);
            return user != null && password != null && Json.Str(user["password"]) == password ? user : null;
        }

        /// <summary>A copy of the user without the password, to answer with.</summary>
        public static JObject Public(JObject user)
        {
            if (user == null)
            {
                return null;
            }
            var copy = (JObject)user.DeepClone();
            copy.Remove("password");
            return copy;
        }
    }

    /// <summary>The tokens this server issued (access or refresh), each naming its user, until it expires or is revoked.</summary>
    public sealed class Tokens
    {
        private sealed class Entry
        {
            public string User;
            public string Kind;
            public DateTime Expires;
        }

        private readonly ConcurrentDictionary<string, Entry> tokens = new ConcurrentDictionary<string, Entry>(StringComparer.Ordinal);

        public static readonly TimeSpan DefaultLife = TimeSpan.FromHours(1);

        /// <summary>A new random token for the user; kind tells apart e.g. "access" and "refresh".</summary>
        public string Issue(string userName, string kind = "access", TimeSpan? life = null)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            tokens[token] = new Entry { User = userName, Kind = kind, Expires = DateTime.UtcNow + (life ?? DefaultLife) };
            return token;
        }

        /// <summary>The user the token was issued to, when it is of that kind and still valid; else null.</summary>
        public string UserOf(string token, string kind = "access")
        {
            if (token != null && tokens.TryGetValue(token, out var entry) && entry.Kind == kind)
            {
                if (entry.Expires > DateTime.UtcNow)
                {
                    return entry.User;
                }
                tokens.TryRemove(token, out _);
            }
            return null;
        }

        public bool Revoke(string token) => token != null && tokens.TryRemove(token, out _);

        /// <summary>Revokes every token of the user (sign-out).</summary>
        public void RevokeUser(string userName)
        {
            foreach (var pair in tokens.Where(p => string.Equals(p.Value.User, userName, StringComparison.OrdinalIgnoreCase)).ToList())
            {
                tokens.TryRemove(pair.Key, out _);
            }
        }
    }

    /// <summary>The request's caller, read from its Authorization header.</summary>
    public sealed class Caller
    {
        public HttpContext Http { get; }
        public Store Store { get; }

        /// <summary>"Basic", "Bearer" or null when no header came.</summary>
        public string Scheme { get; }

        /// <summary>The signed-in user's name, or null.</summary>
        public string UserName { get; }

        /// <summary>The bearer token sent, if any.</summary>
        public string Token { get; }

        /// <summary>A header came but its credentials are wrong, unknown or expired.</summary>
        public bool Invalid { get; }

        public Caller(HttpContext http, Store store, Tokens tokens)
        {
            Http = http;
            Store = store;
            string header = http?.Request.Headers.Authorization.ToString();
            if (string.IsNullOrWhiteSpace(header))
            {
                return;
            }
            var space = header.IndexOf(' ');
            Scheme = space > 0 ? header.Substring(0, space) : header;
            var value = space > 0 ? header.Substring(space + 1).Trim() : "";
            if (Scheme.Equals("Bearer", StringComparison.OrdinalIgnoreCase))
            {
                Scheme = "Bearer";
                Token = value;
                UserName = tokens.UserOf(value);
            }
            else if (Scheme.Equals("Basic", StringComparison.OrdinalIgnoreCase))
            {
                Scheme = "Basic";
                string pair = null;
                try
                {
                    pair = Encoding.UTF8.GetString(Convert.FromBase64String(value));
                }
                catch (FormatException)
                {
                }
                var colon = pair?.IndexOf(':') ?? -1;
                if (colon >= 0)
                {
                    UserName = Json.Str(Users.Check(store, pair.Substring(0, colon), pair.Substring(colon + 1))?["username"]);
                }
            }
            Invalid = UserName == null;
        }

        /// <summary>The signed-in user's record in the store, or null.</summary>
        public JObject User => Users.Find(Store, UserName);

        /// <summary>The signed-in user's record; throws UnauthorizedException (401) when nobody is signed in.</summary>
        public JObject RequireUser() => User ?? throw new UnauthorizedException();
    }

    public static class CallerExtensions
    {
        /// <summary>The caller of this request (read once per request).</summary>
        public static Caller Caller(this HttpContext http)
        {
            if (!(http.Items[typeof(Caller)] is Caller caller))
            {
                caller = new Caller(http, http.RequestServices.GetRequiredService<Store>(), http.RequestServices.GetRequiredService<Tokens>());
                http.Items[typeof(Caller)] = caller;
            }
            return caller;
        }
    }
}
