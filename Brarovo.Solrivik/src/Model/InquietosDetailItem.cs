/*
 * Builds the bindable view of an inquieto from either of two service shapes: a list entry
 * (ArticleContent) or a full detail (InquietoDetail). Both paths copy the ID, date, like and
 * comment settings and counts, and pick the like icon from the liked flag. They then walk the
 * content fields, matching each field's Path against the constants below to choose the property it
 * fills. The list constructor reads only the title, main image and name, HTML-decodes the text and
 * keeps the image as a URL string. Reload reads every field kind, keeps text as given, and wraps
 * images, video, gallery and interview pairs in their own item types.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// Model item for <see cref="ArticleContent"/> and <see cref="InquietoDetail"/>
    /// </summary>
    public class InquietosDetailItem : ObservableObject
    {
        #region Constants

        /// <summary>
        /// Each constant is compared with a content field's Path, and fields whose Path matches
        /// none of them are ignored. The carousel is matched on the "gallery" path.
        /// </summary>
        private const string PRINCIPAL_IMAGE_PATH = "principalImage";
        private const string NAME_PATH = "name";
        private const string TITLE_PATH = "title";
        private const string WORKPLACE_PATH = "workplace";
        private const string DESCRIPTION_PATH = "description";
        private const string HEADLINE_PATH = "headline";
        private const string VIDEO_PATH = "video";
        private const string CAROUSEL_PATH = "gallery";
        private const string INTERVIEW_PATH = "interview";
        /// <summary>
        /// The question and answer paths are matched inside the nested field groups of an interview
        /// field, not among the top-level fields.
        /// </summary>
        private const string QUESTION_INTERVIEW_PATH = "question";
        private const string ANSWER_INTERVIEW_PATH = "answer";

        #endregion Constants

        #region Public properties

        public string IdInquieto
        {
            get => idInquieto;
            set => SetProperty(ref idInquieto, value);
        }
        private string idInquieto;

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }
        private string title;

        public string Date
        {
            get => date;
            set => SetProperty(ref date, value);
        }
        private string date;

        public string DateWithTextMonth
        {
            get => dateWithTextMonth;
            set => SetProperty(ref dateWithTextMonth, value);
        }
        private string dateWithTextMonth;

        /// <summary>
        /// Image is filled only by Reload; the list constructor stores the main image in ImageUrl
        /// instead.
        /// </summary>
        public ThumbnailItem Image
        {
            get => image;
            set => SetProperty(ref image, value);
        }
        private ThumbnailItem image;

        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }
        private string name;

        public string Workplace
        {
            get => workplace;
            set => SetProperty(ref workplace, value);
        }
        private string workplace;

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }
        private string description;

        public string Headline
        {
            get => headline;
            set => SetProperty(ref headline, value);
        }
        private string headline;

        public InquietosVideoItem VideoItem
        {
            get => videoItem;
            set => SetProperty(ref videoItem, value);
        }
        private InquietosVideoItem videoItem;

        public IList<ThumbnailItem> Carousel
        {
            get => carousel;
            set => SetProperty(ref carousel, value);
        }
        private IList<ThumbnailItem> carousel;

        public IList<InquietosInterviewItem> Interview
        {
            get => interview;
            set => SetProperty(ref interview, value);
        }
        private IList<InquietosInterviewItem> interview;

        public bool AllowComments
        {
            get => allowComments;
            set => SetProperty(ref allowComments, value);
        }
        private bool allowComments;

        public bool AllowLikes
        {
            get => allowLikes;
            set => SetProperty(ref allowLikes, value);
        }
        private bool allowLikes;

        public bool IsLiked
        {
            get => isLiked;
            set => SetProperty(ref isLiked, value);
        }
        private bool isLiked;

        public int CountLikes
        {
            get => countLikes;
            set => SetProperty(ref countLikes, value);
        }
        private int countLikes;

        public int CountComments
        {
            get => countComments;
            set => SetProperty(ref countComments, value);
        }
        private int countComments;

        public string LikeImage
        {
            get => likeImage;
            set => SetProperty(ref likeImage, value);
        }
        /// <summary>
        /// The initializer gives every new item the plain like icon before any data is read, so it
        /// is set even when the source is null.
        /// </summary>
        private string likeImage = "ic_like.png";
        #endregion

        #region Graphql members

        /// <summary>
        /// ImageUrl and TitleContent serve the list-entry path; ImageUrl is filled only by the
        /// ArticleContent constructor.
        /// </summary>
        public string ImageUrl
        {
            get => imageUrl;
            set => SetProperty(ref imageUrl, value);
        }
        private string imageUrl;

        public string TitleContent
        {
            get => titleContent;
            set => SetProperty(ref titleContent, value);
        }
        private string titleContent;
        #endregion

        #region Constructor
        public InquietosDetailItem(ArticleContent inquieto)
        {
            likeImage = "ic_like.png";
            // A null entry returns here, leaving the ID, texts and counts at their defaults and
            // the like icon plain.
            if (inquieto == null) return;

            IdInquieto = inquieto.ContentId;

            Date = inquieto.PublishDate.GetDateTimeString("/");
            
            AllowLikes = inquieto.AllowsLikes;
            AllowComments = inquieto.AllowsComments;

            CountLikes = inquieto.CountLikes;
            CountComments = inquieto.CountComments;
            IsLiked = inquieto.ILike;
            // LikeImage follows IsLiked: a liked entry shows "ic_like_red.png", and any other
            // shows "ic_like.png".
            LikeImage = IsLiked ? "ic_like_red.png" : "ic_like.png";
            TitleContent = inquieto.Content?.Title;

            // When a path occurs more than once, the last matching field wins, because each match
            // overwrites the property.
            if (inquieto.Content?.ContentFields != null)
            { 
                foreach (var field in inquieto.Content.ContentFields)
                {
                    switch (field?.Path)
                    {
                        case TITLE_PATH:
                            // HtmlDecode turns entity-encoded text back into characters, so
                            // "&amp;" becomes "&". Only the field's first value is used, and a
                            // missing value gives null.
                            Title = System.Net.WebUtility.HtmlDecode(field?.Value?.FirstOrDefault());
                            break;
                        case PRINCIPAL_IMAGE_PATH:
                            Media media = field?.Media?.FirstOrDefault();
                            // When the field has no media, GetGraphQLUrlImage is called with null.
                            ImageUrl = RouterUtils.GetGraphQLUrlImage(media?.Url);
                            break;
                        case NAME_PATH:
                            Name = System.Net.WebUtility.HtmlDecode(field?.Value?.FirstOrDefault());
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reload returns on a null detail, so such an item keeps only the default like icon.
        /// </summary>
        public InquietosDetailItem(InquietoDetail inquietoDetail)
        {
            Reload(inquietoDetail);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Reload sets only what the detail provides. A property whose field is absent keeps its
        /// previous value, so refreshing an existing item does not clear a carousel or interview
        /// missing from the newer data.
        /// </summary>
        public void Reload(InquietoDetail inquieto)
        {
            if (inquieto == null) return;
            IdInquieto = inquieto.Id;
            Date = inquieto.PublishDate.GetDateTimeString("/");
            // DateWithTextMonth is set only here, so items built from list entries leave it null.
            DateWithTextMonth = inquieto.PublishDate.GetDateTimeMonthString();
            
            AllowLikes = inquieto.IsAllowsLikes;
            AllowComments = inquieto.IsAllowsComments;
            
            CountLikes = inquieto.CountLikes;
            CountComments = inquieto.CountComments;
            IsLiked = inquieto.IsLike;
            LikeImage = IsLiked ? "ic_like_red.png" : "ic_like.png";
            TitleContent = inquieto.Content?.Title;

            
            if (inquieto.Content?.ContentFields != null)
            {
                foreach (var property in inquieto.Content.ContentFields)
                {
                    switch (property?.Path)
                    {
                        case TITLE_PATH:
                            // Unlike the list constructor, text values are stored without HTML
                            // decoding.
                            Title = property?.Value?.FirstOrDefault();
                            break;
                        case PRINCIPAL_IMAGE_PATH:
                            Media media = property?.Media?.FirstOrDefault();
                            Image = new ThumbnailItem(RouterUtils.GetGraphQLUrlImage(media?.Url));
                            break;
                        case NAME_PATH:
                            Name = property?.Value?.FirstOrDefault();
                            break;
                        case WORKPLACE_PATH:
                            Workplace = property?.Value?.FirstOrDefault();
                            break;
                        case DESCRIPTION_PATH:
                            Description = property?.Value?.FirstOrDefault();
                            break;
                        case HEADLINE_PATH:
                            Headline = property?.Value?.FirstOrDefault();
                            break;
                        case VIDEO_PATH:
                            Media video = property?.Media?.FirstOrDefault();
                            // The video URL goes through the same image URL helper as pictures;
                            // InquietosVideoItem then derives the video and thumbnail addresses
                            // from it.
                            VideoItem = new InquietosVideoItem(RouterUtils.GetGraphQLUrlImage(video?.Url));
                            break;
                        case INTERVIEW_PATH:
                            IList<InquietosInterviewItem> interviewList = new List<InquietosInterviewItem>();
                            if (property?.ContentFields != null)
                            {
                                // Each nested group holds one question field and one answer field.
                                // A group missing either gives null for that side, and every group
                                // still yields one interview item.
                                foreach (IEnumerable<ContentField> CFProp in property?.ContentFields)
                                {
                                    string question = CFProp.FirstOrDefault(i => i?.Path == QUESTION_INTERVIEW_PATH)
                                        ?.Value?.FirstOrDefault();
                                    string answer = CFProp.FirstOrDefault(i => i?.Path == ANSWER_INTERVIEW_PATH)
                                        ?.Value?.FirstOrDefault();
                                    interviewList.Add(new InquietosInterviewItem(question, answer));
                                }
                            }

                            // Interview is always replaced, so an interview field with no nested
                            // groups sets it to an empty list instead of keeping the old one.
                            Interview = new List<InquietosInterviewItem>(interviewList);
                            break;
                        case CAROUSEL_PATH:
                            IList<ThumbnailItem> carouselList = new List<ThumbnailItem>();
                            // A gallery field without media still produces an empty carousel.
                            if (property?.Media != null)
                            {
                               
                                foreach (Media photo in property.Media)
                                {
                                    // Every photo becomes a thumbnail, including a null entry,
                                    // which passes a null URL to the helper.
                                    carouselList.Add(new ThumbnailItem(RouterUtils.GetGraphQLUrlImage(photo?.Url)));
                                }
                            }

                            Carousel = new List<ThumbnailItem>(carouselList);
                            break;
                    }
                }
            }
        }
        #endregion Methods
    }
}
