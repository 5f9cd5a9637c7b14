/*
 * Lets Json.NET write any IGraphQLRequest as a three-field object: CanConvert selects this
 * converter and WriteJson writes the fields in a fixed order.
 */
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;
using System;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Writes a GraphQL request as the body the endpoint expects: {"query", "operationName",
    /// "variables"}. Only writes; reading goes through the usual deserialisation.
    /// </summary>
    public class GraphQLRequestJsonConverter : JsonConverter
    {
        /// <summary>
        /// False keeps Json.NET from using this converter when deserialising.
        /// </summary>
        public override bool CanRead => false;

        public override bool CanConvert(Type objectType)
        {
            return typeof(IGraphQLRequest).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var request = (IGraphQLRequest)value;

            writer.WriteStartObject();
            writer.WritePropertyName("query");
            // A null Query or OperationName is written as JSON null rather than left out.
            writer.WriteValue(request.Query);
            writer.WritePropertyName("operationName");
            writer.WriteValue(request.OperationName);
            writer.WritePropertyName("variables");
            // Variables go through the serializer, not WriteValue, so an object becomes nested
            // JSON under the serializer's settings and converters.
            serializer.Serialize(writer, request.Variables);
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
