/*
 * Checks the JSON rules the shared model relies on, calling Newtonsoft.Json directly without
 * starting the app. The cases are a list that also accepts a single value, configuration sections
 * read as raw values, enum names the code does not know, and GraphQL requests written as query
 * plus variables.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Xunit;

namespace Solrivik.Tests.Comun
{
    public class JsonConverterTests
    {
        class Holder
        {
            [JsonConverter(typeof(SingleOrArrayConverter<string>))]
            public List<string> Values { get; set; }
        }

        /// <summary>
        /// An empty string reads as null, not as a one-item list holding the empty string.
        /// </summary>
        [Theory]
        [InlineData("{\"Values\":[\"a\",\"b\"]}", new[] { "a", "b" })]
        [InlineData("{\"Values\":\"a\"}", new[] { "a" })]
        [InlineData("{\"Values\":\"\"}", null)]
        public void SingleOrArrayConverter_reads_a_value_or_a_list(string json, string[] expected)
        {
            var holder = JsonConvert.DeserializeObject<Holder>(json);

            Assert.Equal(expected, holder.Values?.ToArray());
        }

        [Fact]
        public void SingleOrArrayConverter_writes_one_item_as_a_value()
        {
            // Writing mirrors reading: one item becomes a bare value, while two stay an array and
            // read back unchanged.
            var json = JsonConvert.SerializeObject(new Holder { Values = new List<string> { "a" } });

            Assert.Equal("{\"Values\":\"a\"}", json);
            Assert.Equal(new[] { "a", "b" }, JsonConvert.DeserializeObject<Holder>(
                JsonConvert.SerializeObject(new Holder { Values = new List<string> { "a", "b" } })).Values);
        }

        [Fact]
        public void Configuration_sections_keep_plain_values_and_nested_json()
        {
            var configuration = JsonConvert.DeserializeObject<ConfigurationApp>(
                "{\"general\":{\"pageItems\":10,\"basicAuth\":true,\"hosts\":[\"a\"],\"inetgeco\":{\"url\":\"/x\"}}}");

            // Whole numbers come back as long (10L) and booleans as bool. Arrays and objects stay
            // JArray and JObject, so callers cast by kind.
            Assert.Equal(10L, configuration.General["pageItems"]);
            Assert.Equal(true, configuration.General["basicAuth"]);
            Assert.Equal("a", ((JArray)configuration.General["hosts"])[0]);
            Assert.Equal("/x", (string)((JObject)configuration.General["inetgeco"])["url"]);
        }

        [Theory]
        [InlineData("NameCallback", OnBoardingRegisterPutType.NameCallback)]
        [InlineData("SomethingNew", OnBoardingRegisterPutType.TextOutputCallback)]
        public void Unknown_enum_names_fall_back_to_the_default(string type, OnBoardingRegisterPutType expected)
        {
            var callback = JsonConvert.DeserializeObject<OnBoardingRegisterCallback>("{\"type\":\"" + type + "\"}");

            Assert.Equal(expected, callback.Type);
        }

        [Fact]
        public void GraphQL_requests_are_sent_as_query_and_variables()
        {
            // The converter is passed explicitly. Its output holds query text with the $contentId
            // placeholder and the id under variables. It also has an operationName key, whose
            // value is not checked.
            var json = JObject.Parse(JsonConvert.SerializeObject(new NewsArticleRequest("42"), new GraphQLRequestJsonConverter()));

            Assert.Contains("content(id: $contentId)", (string)json["query"]);
            Assert.Equal("42", (string)json["variables"]["contentId"]);
            Assert.True(json.ContainsKey("operationName"));
        }
    }
}
