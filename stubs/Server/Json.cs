// Stand-in for the app's back-ends: small JSON helpers shared by the store, the GraphQL engine
// and the REST areas. Strings stay strings (no date guessing); numbers may arrive as strings.

using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public static class Json
    {
        /// <summary>Parses JSON text, keeping date-like strings as strings.</summary>
        public static JToken Parse(string text)
        {
            using var reader = new JsonTextReader(new StringReader(text))
            {
                DateParseHandling = DateParseHandling.None,
                FloatParseHandling = FloatParseHandling.Double
            };
            var token = JToken.ReadFrom(reader);
            while (reader.Read())
            {
                if (reader.TokenType != JsonToken.Comment)
                {
                    throw new JsonReaderException("Additional text after the JSON value.");
                }
            }
            return token;
        }

        public static bool IsNull(JToken token) =>
            token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined;

        /// <summary>The text form of a scalar (numbers invariant, booleans lower case); null for null.</summary>
        public static string Str(JToken token)
        {
            if (IsNull(token))
            {
                return null;
            }
            switch (token.Type)
            {
                case JTokenType.Boolean:
                    return (bool)token ? "true" : "false";
                case JTokenType.Integer:
                case JTokenType.Float:
                    return Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
                case JTokenType.Object:
                case JTokenType.Array:
                    return token.ToString(Formatting.None);
                default:
                    return Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>An integer from a number or a numeric string; null when absent or not a number.</summary>
        public static long? Long(JToken token)
        {
            if (IsNull(token))
            {
                return null;
            }
            if (token.Type == JTokenType.Integer)
            {
                return (long)token;
            }
            if (token.Type == JTokenType.Float)
            {
                var d = (double)token;
                return d == Math.Floor(d) ? (long)d : null;
            }
            return long.TryParse(Str(token), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : null;
        }

        public static int? Int(JToken token)
        {
            var n = Long(token);
            return n.HasValue && n >= int.MinValue && n <= int.MaxValue ? (int)n.Value : null;
        }

        public static double? Double(JToken token)
        {
            if (IsNull(token))
            {
                return null;
            }
            if (token.Type == JTokenType.Integer || token.Type == JTokenType.Float)
            {
                return (double)token;
            }
            return double.TryParse(Str(token), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;
        }

        public static bool? Bool(JToken token)
        {
            if (IsNull(token))
            {
                return null;
            }
            if (token.Type == JTokenType.Boolean)
            {
                return (bool)token;
            }
            return Str(token).ToLowerInvariant() switch
            {
                "true" => true,
                "false" => false,
                _ => null
            };
        }

        /// <summary>True when two scalars have the same text form ("5" and 5 are the same id).</summary>
        public static bool Same(JToken a, JToken b) => !IsNull(a) && !IsNull(b) && Str(a) == Str(b);
    }
}
