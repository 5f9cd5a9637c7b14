/*
 * Builds the relative request paths, with escaped query strings, for each push server call. Every
 * path starts with the version segment, for example /3/app/{appKey}/device/{deviceKey}. Optional
 * inputs become query parameters only when they are present. The builders collect parameters into
 * a dictionary, or into a tuple list where a key repeats, and pass them to one of two
 * BuildQueryString overloads. Those overloads join the escaped pairs after a leading question
 * mark.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PushManager {
    internal static class ResourceManager {
        internal static string GetResourceMessagingGetStatusPushServer(string version){
            return string.Format("/{0}/oam/health-check", version);
        }

        /// <summary>
        /// Longitude and latitude are added only when longitude is set, and latitude must then be
        /// non-null too, or latitude.Value throws InvalidOperationException. For example, version
        /// 3, app a1, device d1 with 5 and 7 gives /3/app/a1/device/d1?longitude=5&amp;latitude=7.
        /// </summary>
        internal static string GetResourceMessagingGetDevice(string version, string appKey, string deviceKey, int? longitude = null, int? latitude = null) {
            var res = string.Format("/{0}/app/{1}/device/{2}", version, appKey, deviceKey);

            if ( longitude != null)
            {
                var parameters = new Dictionary<string, string>();
                parameters.Add("longitude", longitude.Value.ToString());
                parameters.Add("latitude", latitude.Value.ToString());
                string qs = BuildQueryString(parameters);

                res = string.Format("{0}{1}", res, qs);
            }

            return res;
        }

        /// <summary>
        /// Collection path for posting a device, with no device key and no query string.
        /// </summary>
        internal static string GetResourceMessagingPostDevice(string version, string appKey) {
            return string.Format("/{0}/app/{1}/device", version, appKey);
        }
        
        /// <summary>
        /// Returns the same string as GetResourceMessagingGetDevice for the same arguments, under
        /// the same coordinate rule.
        /// </summary>
        internal static string GetResourceMessagingDeleteDevice(string version, string appKey, string deviceKey, int? longitude = null, int? latitude = null) {
            var res = string.Format("/{0}/app/{1}/device/{2}", version, appKey, deviceKey);

            if (longitude != null)
            {
                var parameters = new Dictionary<string, string>();
                parameters.Add("longitude", longitude.Value.ToString());
                parameters.Add("latitude", latitude.Value.ToString());
                string qs = BuildQueryString(parameters);

                res = string.Format("{0}{1}", res, qs);
            }

            return res;
        }

        /// <summary>
        /// Output is identical to the get and delete device builders for the same arguments.
        /// </summary>
        internal static string GetResourceMessagingPutDevice(string version, string appKey, string deviceKey, int? longitude = null, int? latitude = null) {
            var res = string.Format("/{0}/app/{1}/device/{2}", version, appKey, deviceKey);

            if (longitude != null)
            {
                var parameters = new Dictionary<string, string>();
                parameters.Add("longitude", longitude.Value.ToString());
                parameters.Add("latitude", latitude.Value.ToString());
                string qs = BuildQueryString(parameters);

                res = string.Format("{0}{1}", res, qs);
            }

            return res;
        }
           
        /// <summary>
        /// A null or empty alias gives the bare collection path. Otherwise the alias is escaped, so
        /// "my phone" becomes ?deviceAlias=my%20phone.
        /// </summary>
        internal static string GetResourceMessagingGetDeviceList(string version, string appKey, string deviceAlias)
        {
            var res = string.Format("/{0}/app/{1}/device", version, appKey);

            if (!String.IsNullOrEmpty(deviceAlias))
            {
                var parameters = new Dictionary<string, string>();
                parameters.Add("deviceAlias", deviceAlias);
                string qs = BuildQueryString(parameters);

                res = string.Format("{0}{1}", res, qs);
            }
            return res;
        }

        /// <summary>
        /// Each optional filter is added only when present, and the query string is appended only
        /// if at least one was added, so all-null filters give the bare notification path.
        /// </summary>
        internal static string GetResourceMessagingGetNotificationList(string version, string appKey, string deviceKey, int? max = null, string page = null, bool? isRead = null, int? longitude = null, int? latitude = null)
        {
            var res = "/{0}/app/{1}/device/{2}/notification";
            res = string.Format(res, version, appKey, deviceKey);

            var parameters = new Dictionary<string, string>();
            if (max != null)
            {
                parameters.Add("max", max.Value.ToString());
            }
            // An empty page string is treated like null and is not sent.
            if (!String.IsNullOrEmpty(page))
            {
                parameters.Add("page", page);
            }
            if (isRead != null)
            {
                // bool.ToString gives True or False, lowered here to true or false. For example,
                // max 10 with isRead true gives ?max=10&isRead=true.
                parameters.Add("isRead", isRead.Value.ToString().ToLowerInvariant());
            }
            if (longitude != null)
            {
                parameters.Add("longitude", longitude.Value.ToString());
                parameters.Add("latitude", latitude.Value.ToString());
            }

            if (parameters.Count > 0)
            {
                string qs = BuildQueryString(parameters);
                res = string.Format("{0}{1}", res, qs);
            }

            return res;
        }

        /// <summary>
        /// Here the notification key is a path segment, unlike the read and delete builders, where
        /// it is a query parameter.
        /// </summary>
        internal static string GetResourceMessagingGetNotificationDetails(string version, string appKey, string deviceKey, string notificationKey, int? longitude = null, int? latitude = null)
        {
            var res = "/{0}/app/{1}/device/{2}/notification/{3}";
            res = string.Format(res, version, appKey, deviceKey, notificationKey);

            if (longitude != null)
            {
                var parameters = new Dictionary<string, string>();
                parameters.Add("longitude", longitude.Value.ToString());
                parameters.Add("latitude", latitude.Value.ToString());
                string qs = BuildQueryString(parameters);
                
                res = string.Format("{0}{1}", res, qs);
            }

            return res;
        }

        /// <summary>
        /// notificationKey travels as a query parameter on the collection path. With a null or
        /// empty key and no coordinates, the result is the bare collection path with no query.
        /// </summary>
        internal static string GetResourceMessagingPutNotifications(string version, string appKey, string deviceKey, string notificationKey, int? longitude = null, int? latitude = null)
        {
            var res = "/{0}/app/{1}/device/{2}/notification";
            res = string.Format(res, version, appKey, deviceKey);

            var parameters = new Dictionary<string, string>();
            if (!String.IsNullOrEmpty(notificationKey))
            {
                parameters.Add("notificationKey", notificationKey);
            }
            if (longitude != null)
            {
                parameters.Add("longitude", longitude.Value.ToString());
                parameters.Add("latitude", latitude.Value.ToString());
            }

            if (parameters.Count > 0)
            {
                string qs = BuildQueryString(parameters);
                res = string.Format("{0}{1}", res, qs);
            }

            return res;
        }

        /// <summary>
        /// A null list and an empty list both skip the key loop, because notificationKeys?.Count
        /// &gt; 0 is false for null.
        /// </summary>
        internal static string GetResourceMessagingDeleteNotifications(string version, string appKey, string deviceKey, List<string>notificationKeys, int? longitude = null, int? latitude = null)
        {
            var res = "/{0}/app/{1}/device/{2}/notification";
            res = string.Format(res, version, appKey, deviceKey);

            // A tuple list rather than a dictionary, because the key "notificationKey" repeats
            // once per entry: ["a","b"] gives "?notificationKey=a&notificationKey=b".
            var parameters = new List<Tuple<string, string>>();
            if (notificationKeys?.Count > 0)
            {
                foreach (var key in notificationKeys)
                {
                    // Each key must be non-null, since Uri.EscapeDataString throws
                    // ArgumentNullException on a null value when the query is built.
                    parameters.Add(new Tuple<string,string>("notificationKey", key));
                }
            }
            if (longitude != null)
            {
                parameters.Add(new Tuple<string,string>("longitude", longitude.Value.ToString()));
                parameters.Add(new Tuple<string,string>("latitude", latitude.Value.ToString()));
            }

            if (parameters.Count > 0)
            {
                string qs = BuildQueryString(parameters);
                res = string.Format("{0}{1}", res, qs);
            }

            return res;
        }

        /// <summary>
        /// Produces the same string as GetResourceMessagingPutNotifications for the same arguments.
        /// </summary>
        internal static string GetResourceMessagingDeleteNotification(string version, string appKey, string deviceKey, string notificationKey, int? longitude = null, int? latitude = null)
        {
            var res = "/{0}/app/{1}/device/{2}/notification";
            res = string.Format(res, version, appKey, deviceKey);

            var parameters = new Dictionary<string, string>();
            if (!String.IsNullOrEmpty(notificationKey))
            {
                parameters.Add("notificationKey", notificationKey);
            }
            if (longitude != null)
            {
                parameters.Add("longitude", longitude.Value.ToString());
                parameters.Add("latitude", latitude.Value.ToString());
            }

            if (parameters.Count > 0)
            {
                string qs = BuildQueryString(parameters);
                res = string.Format("{0}{1}", res, qs);
            }

            return res;
        }

        /// <summary>
        /// Joins the pairs in list order and escapes both name and value with Uri.EscapeDataString,
        /// so a value a&amp;b is sent as a%26b. The result always starts with ?, so an empty list
        /// would give a lone ?. Every caller passes at least one pair.
        /// </summary>
        private static string BuildQueryString(List<Tuple<string, string>> qsTuples)
        {
            var qs = new StringBuilder("?");
            var first = true;
            foreach (var t in qsTuples)
            {
                // The first flag keeps & out of the leading position, giving ?a=1&b=2 rather than
                // ?&a=1&b=2.
                if (!first) qs.Append("&");
                qs.AppendFormat("{0}={1}", Uri.EscapeDataString(t.Item1), Uri.EscapeDataString(t.Item2));
                first = false;
            }

            return qs.ToString();
        }

        /// <summary>
        /// Dictionary counterpart of the tuple overload, where keys are unique; every builder
        /// except the multi-key delete uses it.
        /// </summary>
        private static string BuildQueryString(Dictionary<string, string> qsList)
        {
            var qs = new StringBuilder("?");
            var first = true;
            foreach (KeyValuePair<string, string> item in qsList)
            {
                if (!first) qs.Append("&");
                qs.AppendFormat("{0}={1}", Uri.EscapeDataString(item.Key), Uri.EscapeDataString(item.Value));
                first = false;
            }

            return qs.ToString();
        }

    }
}
