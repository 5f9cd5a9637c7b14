/*
 * Models a trend detail page built around a hashtag image. Reload copies the shared like, comment
 * and date state from an ArticleContent and then reads the content's fields by path. The hashtag
 * image becomes the main thumbnail, sized to the screen width, and the description image becomes a
 * second thumbnail. The title and description text are copied as they are. Thumbnails that already
 * exist are reloaded in place rather than replaced. The id-only constructors set just IdContent
 * and TitleContent.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public sealed class FashionTrendItem : FashionDetailBase
    {
        #region Consts

        private const string HASHTAG_IMAGE_PATH = "hashtagImage";
        /// <summary>
        /// The path is "title", so Title comes from this content field while TitleContent comes
        /// from Content.Title.
        /// </summary>
        private const string HASHTAG_TITLE_PATH = "title";
        private const string DESCRIPTION_PATH = "description";
        /// <summary>
        /// Matched separately from DESCRIPTION_PATH: this one feeds DescriptionThumbnailImage, the
        /// other feeds the Description text.
        /// </summary>
        private const string DESCRIPTION_IMAGE_PATH = "descriptionImage";

        #endregion

        #region Fields

        private ThumbnailItem trendThumbnailImage, descriptionThumbnailImage;
        private string description;
        private bool allowLikesOrComments;
        /// <summary>
        /// Start as a square at screen width until a hashtag image sets the height.
        /// </summary>
        private int trendThumbnailImageWidth = Globals.ScreenWidth;
        private int trendThumbnailImageHeight = Globals.ScreenWidth;

        #endregion

        #region Properties

        public override FashionDetailType DetailType => FashionDetailType.Trend;

        public ThumbnailItem TrendThumbnailImage
        {
            get => this.trendThumbnailImage;
            set => SetProperty(ref this.trendThumbnailImage, value);
        }

        public ThumbnailItem DescriptionThumbnailImage
        {
            get => this.descriptionThumbnailImage;
            set => SetProperty(ref this.descriptionThumbnailImage, value);
        }

        public string Description
        {
            get => this.description;
            set => SetProperty(ref this.description, value);
        }

        /// <summary>
        /// Set in Reload from the two enabled flags on the base class.
        /// </summary>
        public bool AllowLikesOrComments
        {
            get => this.allowLikesOrComments;
            set => SetProperty(ref this.allowLikesOrComments, value);
        }

        public int TrendThumbnailImageWidth
        {
            get => this.trendThumbnailImageWidth;
            set => SetProperty(ref this.trendThumbnailImageWidth, value);
        }

        public int TrendThumbnailImageHeight
        {
            get => this.trendThumbnailImageHeight;
            set => SetProperty(ref this.trendThumbnailImageHeight, value);
        }

        #endregion

        #region Constructors

        public FashionTrendItem(string contentId)
        {
            this.IdContent = contentId;
        }

        public FashionTrendItem(string contentId, string titleContent)
        {
            this.IdContent = contentId;
            this.TitleContent = titleContent;
        }

        public FashionTrendItem(ArticleContent fashionHashtag)
        {
            this.Reload(fashionHashtag);
        }

        #endregion

        #region Public methods

        public override void Reload(ArticleContent fashionContent)
        {
            if (fashionContent == null)
            {
                return;
            }
            this.IdContent = fashionContent.ContentId;
            // Uses " · " as the date separator, unlike the "/" forms used by the other detail
            // types.
            this.Date = fashionContent.PublishDate.GetDateTimeString(" · ");
            this.IsLike = fashionContent.ILike;
            this.LikeImage = this.IsLike ? "ic_like_red.png" : "ic_like.png";
            this.CountLikes = fashionContent.CountLikes;
            this.CountComments = fashionContent.CountComments;
            this.IsLikesEnabled = fashionContent.AllowsLikes;
            this.IsCommentEnabled = fashionContent.AllowsComments;
            // Read back from the base properties just set, so it equals AllowsLikes ||
            // AllowsComments; for example, likes on and comments off gives true.
            this.AllowLikesOrComments = this.IsLikesEnabled || this.IsCommentEnabled;
            this.TitleContent = fashionContent.Content?.Title;
            // Fields are applied in list order; a path missing from the list leaves its property
            // at its earlier value.
            if (fashionContent.Content?.ContentFields != null)
            {
                foreach (var field in fashionContent.Content.ContentFields)
                {
                    switch (field?.Path)
                    {
                        case HASHTAG_IMAGE_PATH:
                            // Only the first media entry of the hashtag image field is used.
                            var image = new ImageItem(field?.Media?.FirstOrDefault());
                            if (image == null)
                            {
                                break;
                            }

                            if (this.TrendThumbnailImage == null)
                            {
                                this.TrendThumbnailImage = new ThumbnailItem(image.Url);
                            }
                            else
                            {
                                this.TrendThumbnailImage.Reload(image.Url);
                            }
                            // Width is the screen width and height is resized to keep the image's
                            // aspect ratio at that width.
                            this.TrendThumbnailImageWidth = Globals.ScreenWidth;
                            this.TrendThumbnailImageHeight = (int)image.GetResizedHeight(Globals.ScreenWidth);
                            break;
                        case DESCRIPTION_IMAGE_PATH:
                            // Takes the raw media entry, so a field with no media leaves the
                            // existing description thumbnail as it was.
                            var descImage = field?.Media?.FirstOrDefault();
                            if (descImage == null)
                            {
                                break;
                            }

                            if (this.DescriptionThumbnailImage == null)
                            {
                                // This URL goes through GetGraphQLUrlImage, while the hashtag
                                // thumbnail uses ImageItem.Url directly.
                                this.DescriptionThumbnailImage = new ThumbnailItem(descImage?.Url.GetGraphQLUrlImage());
                            }
                            else
                            {
                                // Reloads the existing thumbnail in place, so the same instance
                                // stays bound across reloads.
                                this.DescriptionThumbnailImage.Reload(descImage?.Url.GetGraphQLUrlImage());
                            }
                            break;
                        case HASHTAG_TITLE_PATH:
                            // Only the first value of the field is kept.
                            this.Title = field?.Value?.FirstOrDefault();
                            break;
                        case DESCRIPTION_PATH:
                            this.Description = field?.Value?.FirstOrDefault();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #endregion
    }
}
