/*
 * Two response shapes. The non-generic one keeps Data untyped and converts it on request; the
 * generic one is built from the whole response object and pulls one named field from "data" plus
 * the "errors" array.
 */
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
    public class GraphQLResponse : IGraphQLResponse
    {
        public object Data { get; set; }
        public GraphQLError[] Errors { get; set; }

        /// <summary>
        /// Data must hold a JObject, and the whole object is converted to T.
        /// </summary>
        public T GetDataField<T>()
        {
            JObject data = Data as JObject;
            return data.ToObject<T>();
        }

        /// <summary>
        /// Only the named field of Data is converted, through the Cast extension.
        /// </summary>
        public T GetDataFieldAs<T>(string fieldName)
        {
            JObject data = Data as JObject;
            return data.Cast<T>(fieldName);
        }
    }

    public class GraphQLResponse<T> : IGraphQLResponse<T>
    {
        public T Data { get; set; }
        public GraphQLError[] Errors { get; set; }

        public GraphQLResponse(JObject jObject, string fieldName)
        {
            // A null input leaves Data at its default and Errors null.
            if (jObject == null)
            {
                return;
            }

            var data = jObject.GetValue("data");
            Errors = jObject.Cast<GraphQLError[]>("errors");
            Data = (data as JObject).Cast<T>(fieldName);
        }
    }

    public class GraphQLError
    {
        public string Message { get; set; }
        public GraphQLLocation[] Locations { get; set; }

        /// <summary>
        /// Any error properties that match no member are collected here.
        /// </summary>
        [JsonExtensionData]
        public IDictionary<string, JToken> AdditonalEntries { get; set; }
    }

    public class GraphQLLocation
    {
        public uint Column { get; set; }
        public uint Line { get; set; }
    }
}
