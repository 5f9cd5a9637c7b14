/*
 * Describes one landing header block: text from "headerText" and lists of video, image and link
 * groups, read from the same group keys that InLandingFooter uses.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class InLandingHeader
    {
        [JsonProperty("headerText")]
        public string Text { get; set; }

        [JsonProperty("headerVideoGroup")]
        public IList<InLandingVideoGroup> VideoGroup { get; set; }

        [JsonProperty("headerImageGroup")]
        public IList<InLandingImageGroup> ImageGroup { get; set; }

        [JsonProperty("headerLinkGroup")]
        public IList<InLandingLinkGroup> LinkGroup { get; set; }

    }
}
