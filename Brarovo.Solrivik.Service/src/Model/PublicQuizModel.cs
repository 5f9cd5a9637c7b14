/*
 * Binds a category quiz. PublicQuizContent holds a home screen, an end screen and a list of
 * categories, each with numbered questions whose answers are tagged with a category. The end
 * screen lists PublicQuizResult entries that are also tagged by category. Those Category strings
 * are the only shown link between answers and results. Nothing here tallies answers; these types
 * only carry the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class PublicQuizAnswer
    {
        [JsonProperty("answer")]
        public string Answer { get; set; }
        /// <summary>
        /// A plain string with no validation here; the same kind of text appears on
        /// PublicQuizResult.Category.
        /// </summary>
        [JsonProperty("category")]
        public string Category { get; set; }
    }

    public class PublicQuizBackground
    {
        [JsonProperty("image")]
        public string Image { get; set; }
        [JsonProperty("color")]
        public string Color { get; set; }
    }

    /// <summary>
    /// Groups questions under one category string; PublicQuizContent.Quiz keeps these groups in the
    /// order received.
    /// </summary>
    public class PublicQuizCategory
    {
        [JsonProperty("category")]
        public string Category { get; set; }
        [JsonProperty("questions")]
        public IList<PublicQuizQuestion> Questions { get; set; }
    }

    public class PublicQuizContent
    {
        [JsonProperty("home")]
        public PublicQuizHome Home { get; set; }
        [JsonProperty("end")]
        public PublicQuizEnd End { get; set; }
        [JsonProperty("quiz")]
        public IList<PublicQuizCategory> Quiz { get; set; }
    }

    public class PublicQuizEnd
    {
        [JsonProperty("results")]
        public IList<PublicQuizResult> Results { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("button")]
        public string Button { get; set; }
        [JsonProperty("logo")]
        public string Logo { get; set; }
        [JsonProperty("buttonicon")]
        public string ButtonIcon { get; set; }
        [JsonProperty("image")]
        public string Image { get; set; }
        [JsonProperty("link")]
        public string Link { get; set; }
        [JsonProperty("linkTitle")]
        public string LinkTitle { get; set; }
    }

    public class PublicQuizHome
    {
        /// <summary>
        /// A list of image and color pairs; nothing in these types picks one of them.
        /// </summary>
        [JsonProperty("backgrounds")]
        public IList<PublicQuizBackground> Backgrounds { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
    }

    public class PublicQuizQuestion
    {
        [JsonProperty("question")]
        public string Question { get; set; }
        [JsonProperty("image")]
        public string Image { get; set; }
        [JsonProperty("gif")]
        public string Gif { get; set; }
        /// <summary>
        /// An int, so a missing "number" key leaves 0, which cannot be told apart from a question
        /// numbered 0. Question order in the list is kept as received, independent of this value.
        /// </summary>
        [JsonProperty("number")]
        public int Number { get; set; }
        [JsonProperty("answers")]
        public IList<PublicQuizAnswer> Answers { get; set; }
    }

    /// <summary>
    /// One possible outcome, matched to answers only through its Category string, with an image and
    /// link to show.
    /// </summary>
    public class PublicQuizResult
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("category")]
        public string Category { get; set; }
        [JsonProperty("image")]
        public string Image { get; set; }
        [JsonProperty("link")]
        public string Link { get; set; }
    }
}
