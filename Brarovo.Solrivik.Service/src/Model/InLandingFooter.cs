/*
 * Describes one landing footer block: its text and lists of video, image and link groups, any of
 * which is null when its key is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public class InLandingFooter
    {
        [JsonProperty("footerText")]
        public string Text { get; set; }

        /// <summary>
        /// The footer's group lists read the same "header..." JSON keys as InLandingHeader; only
        /// the text key differs.
        /// </summary>
        [JsonProperty("headerVideoGroup")]
        public IList<InLandingVideoGroup> VideoGroup { get; set; }

        [JsonProperty("headerImageGroup")]
        public IList<InLandingImageGroup> ImageGroup { get; set; }

        [JsonProperty("headerLinkGroup")]
        public IList<InLandingLinkGroup> LinkGroup { get; set; }

    }
}
