/*
 * Reads one audio of a JoinLife podcast section from its content fields and exposes it through
 * IAudible. Each text is the first value of the first field with its path, and Url is the first
 * media of the "audio" field, made into a full address.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// One audio of a podcast section, playable by the audio player (IAudible).
    /// </summary>
    public class JoinLifePodcastItem : ObservableObject, IAudible
    {
        private const string TITLE_PATH = "title";
        private const string SUBTITLE_PATH = "subtitle";
        private const string DESCRIPTION_PATH = "description";
        private const string AUDIO_PATH = "audio";

        public string Url { get; }
        public string Title { get; }
        public string Subtitle { get; }
        public string DescriptionAudio { get; }

        public JoinLifePodcastItem(IEnumerable<ContentField> fields)
        {
            Title = fields?.FirstOrDefault(f => f?.Path == TITLE_PATH)?.Value?.FirstOrDefault();
            Subtitle = fields?.FirstOrDefault(f => f?.Path == SUBTITLE_PATH)?.Value?.FirstOrDefault();
            DescriptionAudio = fields?.FirstOrDefault(f => f?.Path == DESCRIPTION_PATH)?.Value?.FirstOrDefault();
            var audio = fields?.FirstOrDefault(f => f?.Path == AUDIO_PATH)?.Media?.FirstOrDefault()?.Url;
            // The media url is first resolved against the GraphQL host and only then given the
            // JoinLife site id. With no audio field or no media, Url stays null and the helpers
            // are not called.
            Url = audio == null ? null : RouterUtils.InsertSiteIdGraphQLUrlsContent(RouterUtils.GetGraphQLUrlImage(audio), SiteHeadersGlobals.JoinLifeValue);
        }
    }
}
