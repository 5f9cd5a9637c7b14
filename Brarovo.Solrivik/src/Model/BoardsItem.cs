/*
 * Holds the fields shared by every board entry, built from an article: its id, first category,
 * content title, comment count and comment flag, plus a title and thumbnail read from content
 * fields matched by path. The constructor delegates to Reload, so a new item and a refreshed one
 * follow the same steps. A derived type calls this Reload before filling its own fields. Every
 * property except AllowsComments is assigned through SetProperty, and ListViewColumnIndex is left
 * to callers.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using System;
using System.Linq;

namespace Brarovo.Solrivik.Model
{
    public class BoardsItem : ObservableObject
    {
        private const String IMAGE_PATH = "image";
        private const String TITLE_PATH = "title";

        private String idBoardsItem = null;
        private ThumbnailItem image = null;
        private String title = null;
        private String titleContent = null;
        private CategoryItem category = null;

        /// <summary>
        /// Starts at zero and has a public setter, so callers can change it after load. The next
        /// Reload overwrites it with the article's count.
        /// </summary>
        private int countComments = 0;


        public String IdBoardsItem
        {
            get
            {
                return this.idBoardsItem;
            }
            private set
            {
                this.SetProperty(ref this.idBoardsItem, value);
            }
        }

        public ThumbnailItem Image
        {
            get
            {
                return this.image;
            }
            private set
            {
                this.SetProperty(ref this.image, value);
            }
        }

        public String Title
        {
            get
            {
                return this.title;
            }
            private set
            {
                this.SetProperty(ref this.title, value);
            }
        }

        public String TitleContent
        {
            get
            {
                return this.titleContent;
            }
            private set
            {
                this.SetProperty(ref this.titleContent, value);
            }
        }

        public CategoryItem Category
        {
            get
            {
                return this.category;
            }
            private set
            {
                this.SetProperty(ref this.category, value);
            }
        }

        public bool AllowsComments
        {
            get; private set;
        }

        public int CountComments
        {
            get
            {
                return this.countComments;
            }
            set
            {
                this.SetProperty(ref this.countComments, value);
            }
        }

        public int ListViewColumnIndex
        {
            get; set;
        }


        public BoardsItem(ArticleContent boardContent)
        {
            this.Reload(boardContent);
        }


        /// <summary>
        /// A null article is ignored and every property stays unchanged. For a non-null article,
        /// missing values are handled differently: Category and Title keep their old values when
        /// absent, TitleContent becomes null when Content is null, and IdBoardsItem is always
        /// overwritten.
        /// </summary>
        protected void Reload(ArticleContent boardContent)
        {
            if (boardContent == null)
            {
                return;
            }

            // General
            this.IdBoardsItem = boardContent.ContentId;

            // Only the first category is used. An empty list or a null first entry keeps the
            // previous Category instead of clearing it.
            if (boardContent.Categories?.FirstOrDefault() != null)
            {
                this.Category = new CategoryItem(boardContent.Categories?.FirstOrDefault(), true);
            }

            this.TitleContent = boardContent.Content?.Title;

            this.CountComments = boardContent.CountComments;
            this.AllowsComments = boardContent.AllowsComments;

            // Content
            if (boardContent.Content?.ContentFields != null)
            {
                foreach (ContentField contentField in boardContent.Content.ContentFields)
                {
                    switch (contentField?.Path)
                    {
                        case TITLE_PATH:
                            this.Title = contentField?.Value?.FirstOrDefault();
                            break;

                        case IMAGE_PATH:
                            // Only the first media entry is read; if there is none, Image is left
                            // as it was.
                            Media mediaImage = contentField?.Media?.FirstOrDefault();

                            if (mediaImage == null)
                            {
                                break;
                            }

                            // An existing ThumbnailItem is reloaded in place instead of replaced,
                            // so Image stays the same object across reloads.
                            if (this.Image == null)
                            {
                                this.Image = new ThumbnailItem(mediaImage.Url.GetGraphQLUrlImage());
                            }
                            else
                            {
                                this.Image.Reload(mediaImage.Url.GetGraphQLUrlImage());
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
        }
    }
}
