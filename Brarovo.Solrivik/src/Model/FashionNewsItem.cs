/*
 * Models a news detail page. Reload copies the shared like, comment and date state from an
 * ArticleContent and resets the gallery. It then walks the content's fields by path. The headline
 * image becomes a thumbnail, and each gallery entry becomes a FashionImageItem with an image and
 * an optional video URL. The title and headline are copied as they are, and the body text is
 * passed through several URL helpers and stored with its CSS. The id-only constructors set just
 * IdContent and TitleContent.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Model
{
    public sealed class FashionNewsItem : FashionDetailBase
    {
        #region Consts

        private const string HEADLINE_IMAGE_PATH = "headlineImage";
        /// <summary>
        /// Compared exactly, so the field path must match this spelling.
        /// </summary>
        private const string GALLERY_PATH = "galery";
        private const string TITLE_PATH = "title";
        private const string HEADLINE_PATH = "headline";
        private const string BODY_PATH = "body";
        /// <summary>
        /// These two paths are matched inside each gallery entry, not among the top-level fields.
        /// </summary>
        private const string GALLERY_IMAGE_PATH = "image";
        private const string GALLERY_VIDEO_PATH = "video";

        #endregion

        #region Fields

        private ThumbnailItem headlineThumbnailImage;
        private string body;
        private string cssStyle;
        /// <summary>
        /// Rebuilt empty on every Reload, so gallery items never build up across reloads.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<FashionImageItem> fashionImageItems;

        #endregion

        #region Properties

        public override FashionDetailType DetailType => FashionDetailType.News;

        public ThumbnailItem HeadlineThumbnailImage
        {
            get => this.headlineThumbnailImage;
            set => SetProperty(ref this.headlineThumbnailImage, value);
        }

        public string Body
        {
            get => this.body;
            set => SetProperty(ref this.body, value);
        }

        public string CssStyle
        {
            get => this.cssStyle;
            set => SetProperty(ref this.cssStyle, value);
        }

        public System.Collections.ObjectModel.ObservableCollection<FashionImageItem> FashionImageItems
        {
            get => this.fashionImageItems;
            set => SetProperty(ref this.fashionImageItems, value);
        }

        #endregion

        #region Constructors

        public FashionNewsItem(string contentId)
        {
            this.IdContent = contentId;
        }

        public FashionNewsItem(string contentId, string titleContent)
        {
            this.IdContent = contentId;
            this.TitleContent = titleContent;
        }

        public FashionNewsItem(ArticleContent fashionNews)
        {
            this.Reload(fashionNews);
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
            this.Date = fashionContent.PublishDate.GetDateTimeString("/");
            this.IsLike = fashionContent.ILike;
            this.LikeImage = this.IsLike ? "ic_like_red.png" : "ic_like.png";
            this.CountLikes = fashionContent.CountLikes;
            this.CountComments = fashionContent.CountComments;
            this.IsLikesEnabled = fashionContent.AllowsLikes;
            this.IsCommentEnabled = fashionContent.AllowsComments;
            // A new collection on every Reload drops earlier gallery entries, even when the new
            // content has no gallery field.
            this.FashionImageItems = new System.Collections.ObjectModel.ObservableCollection<FashionImageItem>();
            this.TitleContent = fashionContent.Content?.Title;
            if (fashionContent.Content?.ContentFields != null)
            {
                foreach (var field in fashionContent.Content.ContentFields)
                {
                    switch (field?.Path)
                    {
                        case HEADLINE_IMAGE_PATH:
                            // Uses only the first media entry; when there is none, the earlier
                            // headline thumbnail is left unchanged.
                            var image = field?.Media?.FirstOrDefault();
                            if (image != null)
                            {
                                if (this.HeadlineThumbnailImage == null)
                                {
                                    // The URL goes through GetGraphQLUrlImage here. The icon's
                                    // thumbnail and the trend's hashtag thumbnail use
                                    // ImageItem.Url instead.
                                    this.HeadlineThumbnailImage = new ThumbnailItem(image.Url.GetGraphQLUrlImage());
                                }
                                else
                                {
                                    this.HeadlineThumbnailImage.Reload(image.Url.GetGraphQLUrlImage());
                                }
                            }
                            break;
                        case GALLERY_PATH:
                            if (field?.ContentFields == null)
                            {
                                // Moves on to the next content field; nothing follows the switch
                                // in the loop, so this acts the same as break.
                                continue;
                            }
                            // Each gallery entry is itself a list of fields. Its image and video
                            // are found by path, and only the first media URL of each is taken.
                            foreach (var item in field.ContentFields)
                            {
                                string imageUrls = item?.FirstOrDefault(g => g?.Path == GALLERY_IMAGE_PATH)?.Media?.FirstOrDefault()?.Url;
                                string videoUrl = item?.FirstOrDefault(g => g?.Path == GALLERY_VIDEO_PATH)?.Media?.FirstOrDefault()?.Url;
                                // Only a present video URL is converted, and a null or empty one
                                // is passed on as it is. The image URL is converted on every
                                // entry.
                                if (!string.IsNullOrEmpty(videoUrl))
                                {
                                    videoUrl = videoUrl.GetGraphQLUrlImage();
                                }
                                // Adds one item per gallery entry, even when neither an image nor
                                // a video was found, so the gallery count matches the entry count.
                                this.FashionImageItems.Add(
                                    new FashionImageItem(
                                        imageUrls.GetGraphQLUrlImage(),
                                        videoUrl));
                            }
                            break;
                        case TITLE_PATH:
                            this.Title = field?.Value?.FirstOrDefault();
                            break;
                        case HEADLINE_PATH:
                            this.Headline = field?.Value?.FirstOrDefault();
                            break;
                        case BODY_PATH:
                            string css = field?.Css;
                            if(!string.IsNullOrEmpty(css))
                            {
                                // Square brackets are stripped from the CSS; for example,
                                // "[a{color:red}]" becomes "a{color:red}".
                                css = css.Replace("[", string.Empty).Replace("]", string.Empty);
                            }
                            this.CssStyle = css;
                            // Takes the first value and passes it through ReplaceUrlsContent. On
                            // iOS only, it then also goes through InsertAutheticationUrlsContent,
                            // before the site id step below.
                            string text = field?.Value?.FirstOrDefault().ReplaceUrlsContent();
                            if (Device.RuntimePlatform == "iOS")
                            {
                                text = text.InsertAutheticationUrlsContent();
                            }

                            // Every platform gets this step with SiteHeadersGlobals.FashionValue,
                            // after the iOS-only step.
                            text = text.InsertSiteIdGraphQLHtmlUrlsContent(SiteHeadersGlobals.FashionValue);
                            this.Body = text;
                            break;
                    }
                }
            }
        }

        #endregion
    }
}
