/*
 * Builds a challenge from an ArticleContent by picking content fields by exact, case-sensitive
 * path. The top-level "title", "description", "image" and "route" fields give the texts, the image
 * and the form route. The nested groups of each "section" field become ChangemakerLandingSection
 * entries, which reuse the same title, description and image paths. The media of each "video"
 * field become video URLs. Only the first value or first media of a field is read, and a null
 * content leaves every property null and both lists empty.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A challenge: its texts and image, the form it is answered with (RouteChallenge), the parts
    /// its landing pages show (Sections) and its videos.
    /// </summary>
    public class ChangemakerChallengeItem : ObservableObject
    {
        private const string TITLE_PATH = "title";
        private const string DESCRIPTION_PATH = "description";
        private const string IMAGE_PATH = "image";
        private const string ROUTE_PATH = "route";
        private const string SECTION_PATH = "section";
        private const string VIDEO_PATH = "video";

        public string IdChallenge { get; }
        public string Title { get; }
        public string Description { get; }
        public string ImageUrl { get; }
        public string RouteChallenge { get; }
        public IList<ChangemakerLandingSection> Sections { get; } = new List<ChangemakerLandingSection>();
        public IList<string> Videos { get; } = new List<string>();

        public ChangemakerChallengeItem(ArticleContent content)
        {
            if (content == null)
            {
                return;
            }

            IdChallenge = content.ContentId;
            var fields = content.Content?.ContentFields;
            // Falls back to the content's own title when there is no "title" field or that field
            // has no value.
            Title = fields?.FirstOrDefault(f => f?.Path == TITLE_PATH)?.Value?.FirstOrDefault() ?? content.Content?.Title;
            Description = fields?.FirstOrDefault(f => f?.Path == DESCRIPTION_PATH)?.Value?.FirstOrDefault();
            ImageUrl = RouterUtils.GetGraphQLUrlImage(fields?.FirstOrDefault(f => f?.Path == IMAGE_PATH)?.Media?.FirstOrDefault()?.Url);
            RouteChallenge = fields?.FirstOrDefault(f => f?.Path == ROUTE_PATH)?.Value?.FirstOrDefault();

            // Without fields, Description, ImageUrl and RouteChallenge are null, Title can only
            // come from the content title, and Sections and Videos stay empty.
            if (fields == null)
            {
                return;
            }

            // Every "section" field contributes each of its non-null groups in order; for example,
            // two section fields with two and one groups give three sections, starting with the
            // first field's first group.
            foreach (var section in fields.Where(f => f?.Path == SECTION_PATH && f.ContentFields != null).SelectMany(f => f.ContentFields).Where(s => s != null))
            {
                Sections.Add(new ChangemakerLandingSection(
                    section.FirstOrDefault(f => f?.Path == TITLE_PATH)?.Value?.FirstOrDefault(),
                    section.FirstOrDefault(f => f?.Path == DESCRIPTION_PATH)?.Value?.FirstOrDefault(),
                    RouterUtils.GetGraphQLUrlImage(section.FirstOrDefault(f => f?.Path == IMAGE_PATH)?.Media?.FirstOrDefault()?.Url)));
            }

            foreach (var video in fields.Where(f => f?.Path == VIDEO_PATH && f.Media != null).SelectMany(f => f.Media).Where(m => m?.Url != null))
            {
                // Media without a URL were filtered out above; each remaining URL goes through
                // GetGraphQLUrlImage and then has SiteHeadersGlobals.ChangemakerValue inserted by
                // InsertSiteIdGraphQLUrlsContent.
                Videos.Add(RouterUtils.InsertSiteIdGraphQLUrlsContent(RouterUtils.GetGraphQLUrlImage(video.Url), SiteHeadersGlobals.ChangemakerValue));
            }
        }
    }

    /// <summary>
    /// One part of a challenge landing: a title, a text and an image.
    /// </summary>
    public class ChangemakerLandingSection
    {
        public string Title { get; }
        public string Description { get; }
        public string ImageUrl { get; }

        public ChangemakerLandingSection(string title, string description, string imageUrl)
        {
            Title = title;
            Description = description;
            ImageUrl = imageUrl;
        }
    }
}
