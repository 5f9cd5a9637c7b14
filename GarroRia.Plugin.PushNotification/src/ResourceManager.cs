/*
 * Builds the relative request paths, with optional query strings, for the push service's health
 * check, device and notification endpoints. Each method puts the version first and fills the other
 * path segments with the given values as they are, without escaping. Optional query values are
 * gathered and, only when at least one is present, handed to BuildQueryString, which escapes each
 * key and value and joins them after a "?". Nothing here sends a request; the methods only return
 * strings.
 */
using System.Collections.Generic;
using System.Text;

namespace GarroRia.Plugin.PushNotification
{
    internal static class ResourceManager
    {
        /// <summary>
        /// Takes only the version; the health-check path has no app or device segment.
        /// </summary>
        internal static string GetResourceMessagingGetStatusPushServer(string version)
            => $"/{version}/oam/health-check";

        /// <summary>
        /// Longitude alone decides whether a query is added, and latitude.Value is then read, so
        /// callers must pass both or neither; a null latitude alongside a longitude throws
        /// InvalidOperationException. Example: longitude 3 and latitude 40 add longitude=3 and
        /// latitude=40.
        /// </summary>
        internal static string GetResourceMessagingGetDevice(
            string version,
            string appKey,
            string deviceKey,
            int? longitude,
            int? latitude)
        {
            string resource = $"/{version}/app/{appKey}/device/{deviceKey}";
            if (longitude != null)
            {
                string queryString = BuildQueryString(new Dictionary<string, string>
                {
                    { "longitude", longitude.Value.ToString() },
                    { "latitude", latitude.Value.ToString() }
                });

                resource = $"{resource}{queryString}";
            }

            return resource;
        }

        internal static string GetResourceMessagingPostDevice(string version, string appKey)
            => $"/{version}/app/{appKey}/device";

        /// <summary>
        /// Builds the same path and optional coordinate query as GetResourceMessagingGetDevice,
        /// under the same rule that latitude must be set whenever longitude is.
        /// </summary>
        internal static string GetResourceMessagingDeleteDevice(
            string version,
            string appKey,
            string deviceKey,
            int? longitude,
            int? latitude)
        {
            string resource = $"/{version}/app/{appKey}/device/{deviceKey}";
            if (longitude != null)
            {
                string queryString = BuildQueryString(new Dictionary<string, string>
                {
                    { "longitude", longitude.Value.ToString() },
                    { "latitude", latitude.Value.ToString() }
                });

                resource = $"{resource}{queryString}";
            }

            return resource;
        }

        /// <summary>
        /// Returns exactly the same string as the get and delete device builders for the same
        /// arguments.
        /// </summary>
        internal static string GetResourceMessagingPutDevice(
            string version,
            string appKey,
            string deviceKey,
            int? longitude,
            int? latitude)
        {
            string resource = $"/{version}/app/{appKey}/device/{deviceKey}";
            if (longitude != null)
            {
                string queryString = BuildQueryString(new Dictionary<string, string>
                {
                    { "longitude", longitude.Value.ToString() },
                    { "latitude", latitude.Value.ToString() }
                });

                resource = $"{resource}{queryString}";
            }

            return resource;
        }

        internal static string GetResourceMessagingGetDeviceList(string version, string appKey, string deviceAlias)
        {
            var resource = $"/{version}/app/{appKey}/device";
            // An alias that is null or empty leaves the path bare; otherwise it is escaped, so "my
            // phone" is sent as deviceAlias=my%20phone.
            if (!string.IsNullOrEmpty(deviceAlias))
            {
                string queryString = BuildQueryString(new Dictionary<string, string>
                {
                    { "deviceAlias", deviceAlias }
                });

                resource = $"{resource}{queryString}";
            }

            return resource;
        }

        /// <summary>
        /// Each optional filter is added only when set, and the query is appended only if at least
        /// one was. Example: max 10 and isRead true, with page and coordinates unset, give max=10
        /// and isRead=true; bool.ToString yields "True", which is lowered to "true".
        /// </summary>
        internal static string GetResourceMessagingGetNotificationList(
            string version,
            string appKey,
            string deviceKey,
            int? max,
            string page,
            bool? isRead,
            int? longitude,
            int? latitude)
        {
            string resource = "/{0}/app/{1}/device/{2}/notification";
            resource = string.Format(resource, version, appKey, deviceKey);

            var qsList = new Dictionary<string, string>();
            if (max != null)
            {
                qsList.Add("max", max.Value.ToString());
            }

            if (!string.IsNullOrEmpty(page))
            {
                qsList.Add("page", page);
            }

            if (isRead != null)
            {
                qsList.Add("isRead", isRead.Value.ToString().ToLowerInvariant());
            }

            if (longitude != null)
            {
                qsList.Add("longitude", longitude.Value.ToString());
                qsList.Add("latitude", latitude.Value.ToString());
            }

            if (qsList.Count > 0)
            {
                string queryString = BuildQueryString(qsList);
                resource = $"{resource}{queryString}";
            }

            return resource;
        }

        internal static string GetResourceMessagingGetNotificationDetails(
            string version,
            string appKey,
            string deviceKey,
            string notificationKey,
            int? longitude,
            int? latitude)
        {
            string resource = "/{0}/app/{1}/device/{2}/notification/{3}";
            // The string array binds to the params object[] overload, so its four items fill {0}
            // to {3} in order.
            resource = string.Format(
                resource,
                new[] { version, appKey, deviceKey, notificationKey });

            if (longitude != null)
            {
                string queryString = BuildQueryString(new Dictionary<string, string>
                {
                    { "longitude", longitude.Value.ToString() },
                    { "latitude", latitude.Value.ToString() }
                });

                resource = $"{resource}{queryString}";
            }

            return resource;
        }

        /// <summary>
        /// Builds the notification collection path, not a per-notification one: the optional key
        /// goes into the query as notificationKey instead of into a path segment.
        /// </summary>
        internal static string GetResourceMessagingPutNotifications(
            string version,
            string appKey,
            string deviceKey,
            string notificationKey,
            int? longitude,
            int? latitude)
        {
            string resource = "/{0}/app/{1}/device/{2}/notification";
            resource = string.Format(resource, version, appKey, deviceKey);

            var qsList = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(notificationKey))
            {
                qsList.Add("notificationKey", notificationKey);
            }

            if (longitude != null)
            {
                qsList.Add("longitude", longitude.Value.ToString());
                qsList.Add("latitude", latitude.Value.ToString());
            }

            if (qsList.Count > 0)
            {
                string queryString = BuildQueryString(qsList);
                resource = $"{resource}{queryString}";
            }

            return resource;
        }

        /// <summary>
        /// Gives the same output as GetResourceMessagingPutNotifications for the same arguments;
        /// the overload below takes several keys.
        /// </summary>
        internal static string GetResourceMessagingDeleteNotifications(
            string version,
            string appKey,
            string deviceKey,
            string notificationKey,
            int? longitude,
            int? latitude)
        {
            string resource = "/{0}/app/{1}/device/{2}/notification";
            resource = string.Format(resource, version, appKey, deviceKey);

            var qsList = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(notificationKey))
            {
                qsList.Add("notificationKey", notificationKey);
            }

            if (longitude != null)
            {
                qsList.Add("longitude", longitude.Value.ToString());
                qsList.Add("latitude", latitude.Value.ToString());
            }

            if (qsList.Count > 0) 
            {
                string queryString = BuildQueryString(qsList);
                resource = $"{resource}{queryString}";
            }

            return resource;
        }

        /// <summary>
        /// Uses a tuple list and the matching BuildQueryString overload because a dictionary cannot
        /// hold the repeated notificationKey name; Dictionary.Add would throw on the second key.
        /// </summary>
        internal static string GetResourceMessagingDeleteNotifications(
            string version,
            string appKey,
            string deviceKey,
            List<string> notificationKeys,
            int? longitude,
            int? latitude)
        {
            string resource = "/{0}/app/{1}/device/{2}/notification";
            resource = string.Format(resource, version, appKey, deviceKey);

            // A list keeps insertion order and allows duplicates. Example: keys a and b give
            // "?notificationKey=a&notificationKey=b".
            var qsTuples = new List<System.Tuple<string, string>>();
            // A null or empty list adds no keys; with a null list the null-conditional Count makes
            // the comparison false.
            if (notificationKeys?.Count > 0)
            {
                foreach (var notificationKey in notificationKeys)
                {
                    qsTuples.Add(
                        new System.Tuple<string, string>(
                            "notificationKey", notificationKey));
                }
            }

            if (longitude != null)
            {
                qsTuples.Add(
                    new System.Tuple<string, string>(
                        "longitude", longitude.Value.ToString()));

                qsTuples.Add(
                    new System.Tuple<string, string>(
                        "latitude", latitude.Value.ToString()));
            }

            // With no keys and no coordinates the path is returned with no "?" at all.
            if (qsTuples.Count > 0)
            {
                string queryString = BuildQueryString(qsTuples);
                resource = $"{resource}{queryString}";
            }

            return resource;
        }

        /// <summary>
        /// Starts with "?" and puts "&amp;" before each pair after the first; keys and values pass
        /// through Uri.EscapeDataString, so "a&amp;b" becomes a%26b. An empty dictionary gives just
        /// "?", which is why callers with only optional parameters check the count first.
        /// </summary>
        private static string BuildQueryString(Dictionary<string, string> qsList)
        {
            var qs = new StringBuilder("?");

            bool first = true;
            foreach (var item in qsList)
            {
                if (!first)
                {
                    qs.Append("&");
                }

                qs.AppendFormat(
                    "{0}={1}",
                    System.Uri.EscapeDataString(item.Key),
                    System.Uri.EscapeDataString(item.Value));

                first = false;
            }

            return qs.ToString();
        }

        /// <summary>
        /// Same joining and escaping as the dictionary overload, but walks a list, so the order of
        /// pairs and any repeated keys are kept.
        /// </summary>
        private static string BuildQueryString(List<System.Tuple<string, string>> qsTuples)
        {
            var qs = new StringBuilder("?");

            bool first = true;
            foreach (var item in qsTuples)
            {
                if (!first)
                {
                    qs.Append("&");
                }

                qs.AppendFormat(
                    "{0}={1}",
                    System.Uri.EscapeDataString(item.Item1),
                    System.Uri.EscapeDataString(item.Item2));

                first = false;
            }

            return qs.ToString();
        }
    }
}
