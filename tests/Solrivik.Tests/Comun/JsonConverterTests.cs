using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Utils;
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
            var json = JsonConvert.SerializeObject(new Holder { Values = new List<string> { "a" } });

            Assert.Equal("{\"Values\":\"a\"}", json);
            Assert.Equal(new[] { "a", "b" }, JsonConvert.DeserializeObject<Holder>(
                JsonConvert.SerializeObject(new Holder { Values = new List<string> { "a", "b" } })).Values);
        }
    }
}
