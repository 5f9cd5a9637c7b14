/*
 * Models an icon detail page. Reload first copies the shared like, comment and date state from an
 * ArticleContent. It then reads the content's fields by path, taking the image, name and
 * description. The image becomes a thumbnail sized for the screen width. The id-only constructors
 * set just IdContent and TitleContent, and everything else stays at its defaults until Reload is
 * called with content.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public sealed class FashionIconItem : FashionDetailBase
    {
        #region Consts

        /// <summary>
        /// Field paths matched in Reload; fields with any other path are ignored.
        /// </summary>
        private const string IMAGE_PATH = "image";
        private const string NAME_PATH = "name";
        private const string DESCRIPTION_PATH = "description";

        #endregion

        #region Fields

        private ThumbnailItem thumbnailImage;
        private string name, description;
        private bool allowLikesOrComments;
        /// <summary>
        /// Both sizes start at the screen width, a square, until an image field sets them.
        /// </summary>
        private int thumbnailImageWidth = Globals.ScreenWidth;
        private int thumbnailImageHeight = Globals.ScreenWidth;

        #endregion

        #region Properties

        public override FashionDetailType DetailType => FashionDetailType.Icon;

        public ThumbnailItem ThumbnailImage
        {
            get => this.thumbnailImage;
            set => SetProperty(ref this.thumbnailImage, value);
        }

        public string Name
        {
            get => this.name;
            set => SetProperty(ref this.name, value);
        }

        public string Description
        {
            get => this.description;
            set => SetProperty(ref this.description, value);
        }

        /// <summary>
        /// Set in Reload to true when either likes or comments are allowed.
        /// </summary>
        public bool AllowLikesOrComments
        {
            get => this.allowLikesOrComments;
            set => SetProperty(ref this.allowLikesOrComments, value);
        }

        public int ThumbnailImageWidth
        {
            get => this.thumbnailImageWidth;
            set => SetProperty(ref this.thumbnailImageWidth, value);
        }

        public int ThumbnailImageHeight
        {
            get => this.thumbnailImageHeight;
            set => SetProperty(ref this.thumbnailImageHeight, value);
        }

        #endregion

        #region Constructors

        public FashionIconItem(string contentId)
        {
            this.IdContent = contentId;
        }

        public FashionIconItem(string contentId, string titleContent)
        {
            this.IdContent = contentId;
            this.TitleContent = titleContent;
        }

        public FashionIconItem(ArticleContent fashionIcon)
        {
            this.Reload(fashionIcon);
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
            // Uses " / ", with spaces, as the date separator; the news item uses "/" and the trend
            // item " · ".
            this.Date = fashionContent.PublishDate.GetDateTimeString(" / ");
            this.IsLike = fashionContent.ILike;
            this.LikeImage = this.IsLike ? "ic_like_red.png" : "ic_like.png";
            this.CountLikes = fashionContent.CountLikes;
            this.CountComments = fashionContent.CountComments;
            this.IsLikesEnabled = fashionContent.AllowsLikes;
            this.IsCommentEnabled = fashionContent.AllowsComments;
            this.TitleContent = fashionContent.Content?.Title;
            // Computed straight from the content flags; for example, likes off and comments on
            // gives true.
            this.AllowLikesOrComments = fashionContent.AllowsLikes || fashionContent.AllowsComments;
            // Fields are applied in list order, so if a path appears twice the later field wins.
            if (fashionContent.Content?.ContentFields != null)
            {
                foreach (var field in fashionContent.Content.ContentFields)
                {
                    switch (field?.Path)
                    {
                        case IMAGE_PATH:
                            // Only the first media entry of the image field is used.
                            var image = new ImageItem(field?.Media?.FirstOrDefault());
                            if (image == null)
                            {
                                break;
                            }

                            // The thumbnail is created once and afterwards reloaded in place, so
                            // the same instance stays bound.
                            if (this.ThumbnailImage == null)
                            {
                                this.ThumbnailImage = new ThumbnailItem(image.Url);
                            }
                            else
                            {
                                this.ThumbnailImage.Reload(image.Url);
                            }
                            // Both sizes are computed by the ImageItem for the screen width and
                            // truncated to int by the cast.
                            this.ThumbnailImageWidth = (int)image.GetResizedWidth(Globals.ScreenWidth);
                            this.ThumbnailImageHeight = (int)image.GetResizedHeight(Globals.ScreenWidth);
                            break;
                        case NAME_PATH:
                            this.Name = field?.Value?.FirstOrDefault();
                            // Title is the localized icon label, then ": ", then the name; a label
                            // "Icon" and name "X" give "Icon: X", and a missing name gives "Icon:
                            // ".
                            this.Title = TextResources.fashion_world_icon + ": " + field?.Value?.FirstOrDefault();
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
