/*
 * Reads a challenge landing's title, description, image and video from its content fields by exact
 * path. When no title field has a value, the content's own title is used.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// The landing of the challenge: its texts and the intro video, read from the content fields
    /// by path.
    /// </summary>
    public class ZCHLandingItem : ObservableObject
    {
        private const string TITLE_PATH = "title";
        private const string DESCRIPTION_PATH = "description";
        private const string VIDEO_PATH = "video";
        private const string IMAGE_PATH = "image";

        public string IdLanding { get; }
        public string Title { get; }
        public string Description { get; }
        public string VideoUrl { get; }
        public string ImageUrl { get; }

        public ZCHLandingItem(ArticleContent content)
        {
            // A null content leaves all values null.
            if (content == null)
            {
                return;
            }

            IdLanding = content.ContentId;
            var fields = content.Content?.ContentFields;
            Title = fields?.FirstOrDefault(f => f?.Path == TITLE_PATH)?.Value?.FirstOrDefault() ?? content.Content?.Title;
            Description = fields?.FirstOrDefault(f => f?.Path == DESCRIPTION_PATH)?.Value?.FirstOrDefault();
            var video = fields?.FirstOrDefault(f => f?.Path == VIDEO_PATH)?.Media?.FirstOrDefault()?.Url;
            // A missing video stays null. Otherwise its url is first resolved by
            // GetGraphQLUrlImage and then given the ZCH site id by InsertSiteIdGraphQLUrlsContent,
            // in that order.
            VideoUrl = video == null ? null : RouterUtils.InsertSiteIdGraphQLUrlsContent(RouterUtils.GetGraphQLUrlImage(video), SiteHeadersGlobals.ZCHValue);
            // Unlike the video, the image url gets no site id and goes through GetGraphQLUrlImage
            // even when it is null.
            ImageUrl = RouterUtils.GetGraphQLUrlImage(fields?.FirstOrDefault(f => f?.Path == IMAGE_PATH)?.Media?.FirstOrDefault()?.Url);
        }
    }
}
