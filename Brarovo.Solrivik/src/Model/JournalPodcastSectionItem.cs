/*
 * Reads a podcasts section of a Journal article from a group of content fields. The "title" field
 * gives the section title, and each group under a "podcast" field becomes a JournalPodcastItem
 * built from that group's own "title" and "audio" fields. JournalPodcastItem turns the audio path
 * into a full address for the IAudible player.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A podcasts section of a Journal article: its title and its podcasts (title and audio).
    /// </summary>
    public class JournalPodcastSectionItem : ObservableObject
    {
        private const string TITLE_PATH = "title";
        private const string PODCAST_PATH = "podcast";
        private const string AUDIO_PATH = "audio";

        public string Title { get; }

        /// <summary>
        /// Created up front, so Podcasts is empty rather than null when there are no podcast groups
        /// or the fields are null.
        /// </summary>
        public IList<JournalPodcastItem> Podcasts { get; } = new List<JournalPodcastItem>();

        public JournalPodcastSectionItem(IEnumerable<ContentField> fields)
        {
            // A repeated title field overwrites the earlier one; podcasts from several "podcast"
            // fields are appended in order.
            foreach (var field in fields ?? Enumerable.Empty<ContentField>())
            {
                if (field?.Path == TITLE_PATH)
                {
                    Title = field.Value?.FirstOrDefault();
                }
                else if (field?.Path == PODCAST_PATH)
                {
                    foreach (var podcastFields in field.ContentFields ?? Enumerable.Empty<IEnumerable<ContentField>>())
                    {
                        // The same "title" path is looked up again, this time inside each podcast
                        // group.
                        Podcasts.Add(new JournalPodcastItem(
                            podcastFields?.FirstOrDefault(f => f?.Path == TITLE_PATH)?.Value?.FirstOrDefault(),
                            podcastFields?.FirstOrDefault(f => f?.Path == AUDIO_PATH)?.Media?.FirstOrDefault()?.Url));
                    }
                }
            }
        }
    }

    /// <summary>
    /// A podcast: its title and the address of its audio, as the audio player plays it.
    /// </summary>
    public class JournalPodcastItem : ObservableObject, IAudible
    {
        public string Title { get; }

        /// <summary>
        /// Podcasts have no subtitle, so IAudible gets null.
        /// </summary>
        public string Subtitle => null;

        public string Url { get; }

        public JournalPodcastItem(string title, string audioPath)
        {
            Title = title;
            // A null or empty path gives a null Url instead of being resolved against the GraphQL
            // host.
            Url = string.IsNullOrEmpty(audioPath) ? null : audioPath.GetGraphQLUrlImage();
        }
    }
}
