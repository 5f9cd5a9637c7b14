/*
 * Maps one ArticleContent, as returned by the content GraphQL service, onto bindable article
 * properties for a list or detail view. Reload copies the top-level flags and counters first. It
 * then walks the content's fields and picks title, description, main image and gallery by each
 * field's Path. The constructor only calls Reload, so a later Reload with fresh content updates
 * the same instance and its bindings. Fields absent from the new content keep their previous
 * values.
 */
using System.Linq;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Model
{
    public class TravelInArticleItem : ObservableObject
    {
        /// <summary>
        /// These strings are matched exactly against ContentField.Path in Reload. A field with any
        /// other path is ignored.
        /// </summary>
        const string IMAGE_PATH = "image";
        const string TITLE_PATH = "title";
        const string DESCRIPTION_PATH = "description";
        const string IMAGE_GALLERY_PATH = "gallery_image";

        string idArticle;
        public string IdArticle
        {
            get { return idArticle; }
            set { SetProperty(ref idArticle, value); }
        }

        string title;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        string titleContent;
        public string TitleContent
        {
            get { return titleContent; }
            private set { SetProperty(ref titleContent, value); }
        }

        ThumbnailItem image;
        public ThumbnailItem Image
        {
            get { return image; }
            set { SetProperty(ref image, value); }
        }

        string description;
        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }

        string date;
        public string Date
        {
            get { return date; }
            set { SetProperty(ref date, value); }
        }

        bool allowsComments;
        public bool AllowsComments
        {
            get { return allowsComments; }
            set { SetProperty(ref allowsComments, value); }
        }

        int countComments;
        public int CountComments
        {
            get { return countComments; }
            set { SetProperty(ref countComments, value); }
        }

        IList<string> images;
        public IList<string> Images
        {
            get { return images; }
            private set { SetProperty(ref images, value); }
        }

        bool isVisitIN;
        public bool IsVisitIN
        {
            get { return isVisitIN; }
            set { SetProperty(ref isVisitIN, value); }
        }

        bool allowsLikes;
        public bool AllowsLikes
        {
            get { return allowsLikes; }
            set { SetProperty(ref allowsLikes, value); }
        }

        int countLikes;
        public int CountLikes
        {
            get { return countLikes; }
            set { SetProperty(ref countLikes, value); }
        }

        string likeImage = "ic_like.png";
        public string LikeImage
        {
            get { return likeImage; }
            set { SetProperty(ref likeImage, value); }
        }

        bool isLike;
        public bool IsLike
        {
            get { return isLike; }
            set { SetProperty(ref isLike, value); }
        }

        bool allowLikesOrComments;
        public bool AllowLikesOrComments 
        { 
            get { return allowLikesOrComments; } 
            set { SetProperty(ref allowLikesOrComments, value); } 
        }

        public TravelInArticleItem(ArticleContent content)
        {
            Reload(content);
        }

        /// <summary>
        /// Returns without touching anything on null content. Top-level properties are always
        /// assigned before the field loop, so they update even when the content has no fields.
        /// </summary>
        public void Reload(ArticleContent content)
        {
            if (content == null)
            {
                return;
            }

            IdArticle = content.ContentId;
            Date = content.PublishDate.GetDateTimeString("-");
            TitleContent = content.Content?.Title;
            AllowsComments = content.AllowsComments;
            CountComments = content.CountComments;
            AllowsLikes = content.AllowsLikes;
            IsLike = content.ILike;
            // The icon follows IsLike, which must be assigned first: a liked article shows the red
            // heart, otherwise the plain one.
            LikeImage = IsLike ? "ic_like_red.png" : "ic_like.png";
            CountLikes = content.CountLikes;
            // True when either feature is on. For example, likes off and comments on gives true.
            AllowLikesOrComments = AllowsLikes || AllowsComments;
            // Reads the configuration's TravelIn entry as a string-keyed dictionary. The article
            // counts as VisitIN only when its StructureId equals that dictionary's
            // visitInStructureId value as a string.
            IsVisitIN = content.StructureId.Equals(((Dictionary<string, object>)ConfigurationFacade.Configuration.TravelIn)["visitInStructureId"].ToString());

            if (content.Content?.ContentFields == null)
            {
                return;
            }

            // Each field is handled on its own, and continue moves to the next field. When a path
            // repeats, the last matching field wins.
            foreach (var contentField in content.Content.ContentFields)
            {
                switch (contentField?.Path)
                {
                    case IMAGE_PATH:
                        Media media = contentField?.Media?.FirstOrDefault();

                        if (media == null)
                        {
                            continue;
                        }

                        // An existing ThumbnailItem is reloaded in place rather than replaced.
                        // Views bound to Image keep the same object, and only the first image
                        // creates it.
                        if (Image == null)
                        {
                            Image = new ThumbnailItem(RouterUtils.GetGraphQLUrlImage(media.Url));
                        }
                        else
                        {
                            Image.Reload(RouterUtils.GetGraphQLUrlImage(media.Url));
                        }

                        continue;

                    case TITLE_PATH:
                        // FirstOrDefault gives null for a missing or empty Value list, so such a
                        // field clears Title instead of leaving the old one.
                        Title = contentField?.Value?.FirstOrDefault();
                        continue;

                    case IMAGE_GALLERY_PATH:
                        // Media entries that are null or have an empty Url are dropped before URLs
                        // are built. Three media with one blank Url yield a two-item list.
                        Images = contentField?.Media?.Where(m => !string.IsNullOrEmpty(m?.Url)).Select(m => RouterUtils.GetGraphQLUrlImage(m.Url)).ToList();
                        continue;

                    case DESCRIPTION_PATH:
                        Description = contentField?.Value?.FirstOrDefault();
                        continue;
                }
            }
        }
    }
}
