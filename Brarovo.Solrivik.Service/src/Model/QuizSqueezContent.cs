/*
 * Pairs an id with the Content read from the JSON key "contentVersionScope" for a squeeze quiz.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class QuizSqueezContent
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("contentVersionScope")]
        public ContentGraphQL.Content Content { get; set; }
    }
}
