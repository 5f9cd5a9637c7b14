/*
 * Turns one about-us section from the service into read-only values for its detail page. Values
 * come from the section's detail first; for the header only, each value falls back to the
 * section's own image, title, subtitle and text. The nested video and opinion are wrapped in small
 * items built from the detail. Lists are never left null, so bindings can always enumerate them.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// One section of the public "about us" as its detail page shows it: header (image, title,
    /// subtitle, description), video, link, statistics, opinion, quote, subsections and footer.
    /// </summary>
    public class PublicAboutUsSectionItem : ObservableObject
    {
        /// <summary>
        /// A null section, or one with no detail, still yields an item: strings and nested items
        /// are null, the flag is false and both lists are empty.
        /// </summary>
        public PublicAboutUsSectionItem(PublicAboutUsSection section)
        {
            var detail = section?.SectionDetail;
            // Each header value falls back on its own, so a detail with a title but no image shows
            // the detail title over the section's image.
            HeaderImage = detail?.TitleImage ?? section?.SectionImage;
            HasClearBackground = detail?.HasClearBackground ?? false;
            HeaderTitle = detail?.Title ?? section?.SectionTitle;
            HeaderSubtitle = detail?.Subtitle ?? section?.SectionSubtitle;
            HeaderDescription = detail?.Description ?? section?.SectionText;
            VideoItem = detail?.Video != null ? new PublicVideoItem(detail.Video) : null;
            LinkUrl = detail?.Link?.Url;
            LinkTitle = detail?.Link?.Title;
            // When present, the detail's own list instance is kept, not copied; only a missing
            // list is replaced by a new empty one.
            Statistics = detail?.Statistics ?? new List<string>();
            Opinion = detail?.Opinion != null ? new PublicOpinionItem(detail.Opinion) : null;
            Quote = detail?.Quote;
            SectionsTitle = detail?.SubsectionsTitle;
            // ToList makes a separate list, so later changes to the detail's subsections do not
            // show here.
            Sections = detail?.Subsections?.ToList() ?? new List<PublicAboutUsSubsection>();
            Footer = detail?.FooterText;
            FooterLinkUrl = detail?.FooterLink?.Url;
            FooterLinkTitle = detail?.FooterLink?.Title;
        }

        public string HeaderImage { get; }

        public bool HasClearBackground { get; }

        public string HeaderTitle { get; }

        public string HeaderSubtitle { get; }

        public string HeaderDescription { get; }

        public PublicVideoItem VideoItem { get; }

        public string LinkUrl { get; }

        public string LinkTitle { get; }

        /// <summary>
        /// Statistics is never null after construction, so Any does not throw.
        /// </summary>
        public bool HasStatistics => Statistics.Any();

        public IList<string> Statistics { get; }

        public PublicOpinionItem Opinion { get; }

        public string Quote { get; }

        public string SectionsTitle { get; }

        public IList<PublicAboutUsSubsection> Sections { get; }

        public string Footer { get; }

        public string FooterLinkUrl { get; }

        public string FooterLinkTitle { get; }
    }

    public class PublicVideoItem
    {
        /// <summary>
        /// Reads the video with no null check; the section item builds one only when the detail's
        /// video is non-null.
        /// </summary>
        public PublicVideoItem(PublicVideo video)
        {
            VideoImage = video.ImageUrl;
            VideoUrl = video.VideoUrl;
            HasClearBackground = video.HasClearBackground;
        }

        public string VideoImage { get; }

        public string VideoUrl { get; }

        public bool HasClearBackground { get; }
    }

    public class PublicOpinionItem
    {
        /// <summary>
        /// Like the video item, this expects a non-null opinion; a missing link leaves both link
        /// values null.
        /// </summary>
        public PublicOpinionItem(PublicOpinion opinion)
        {
            Image = opinion.Image;
            HasClearBackground = opinion.HasClearBackground;
            Title = opinion.Title;
            Description = opinion.Description;
            LinkUrl = opinion.Link?.Url;
            LinkTitle = opinion.Link?.Title;
        }

        public string Image { get; }

        public bool HasClearBackground { get; }

        public string Title { get; }

        public string Description { get; }

        public string LinkUrl { get; }

        public string LinkTitle { get; }
    }
}
