/*
 * Content field whose "value" array is read as a sequence of strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Model
{
	public class ContentFieldText : ContentField
	{
        [JsonProperty("value")]
        public IEnumerable<string> Values { get; set; }
	}
}
