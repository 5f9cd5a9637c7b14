/*
 * Extends a board item with article fields read from the content's field list: description, image
 * gallery and attached documents, plus a formatted publish date. The constructor and Reload both
 * run FillProperties. FillProperties matches each field by its path string and fills the matching
 * property. Reload ignores null content and lets the base class refresh shared data before the
 * article fields are refilled. Image and document URLs pass through RouterUtils.GetGraphQLUrlImage
 * before they are stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    public class BoardsArticleItem : BoardsItem
    {
        /// <summary>
        /// These strings are compared with each ContentField.Path to decide which property a field
        /// fills.
        /// </summary>
        private const string DESCRIPTION_PATH = "description";
        private const string IMAGE_GALLERY_PATH = "imageGallery";
        private const string DOCUMENTS_PATH = "documents";
        private const string DOCUMENT_TITLE_PATH = "documentTitle";
        private const string DOCUMENT_FILE_PATH = "documentFile";

        private string description;
        private string date;
        private IList<string> images;
        private IList<DocumentItem> documents;

        /// <summary>
        /// From null content FillProperties gives a null Date, an empty image list and an empty
        /// document list, and leaves Description unset.
        /// </summary>
        public static BoardsArticleItem Empty()
        {
            return new BoardsArticleItem(null);
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            private set
            {
                SetProperty(ref this.description, value);
            }
        }

        public string Date
        {
            get
            {
                return this.date;
            }
            private set
            {
                SetProperty(ref this.date, value);
            }
        }

        public IList<string> Images
        {
            get
            {
                return this.images;
            }
            private set
            {
                SetProperty(ref this.images, value);
            }
        }

        public IList<DocumentItem> Documents
        {
            get
            {
                return this.documents;
            }
            private set
            {
                SetProperty(ref this.documents, value);
            }
        }

        public BoardsArticleItem(ArticleContent boardContent) : base(boardContent)
        {
            FillProperties(boardContent);
        }

        public void Reload(ArticleContent boardContent)
        {
            // Returning before base.Reload keeps all previous values when no content is supplied.
            if (boardContent == null)
            {
                return;
            }

            base.Reload(boardContent);
            FillProperties(boardContent);
        }

        private void FillProperties(ArticleContent boardContent)
        {
            // The null-conditional short-circuits the whole chain, so null content yields a null
            // Date and no exception.
            Date = boardContent?.PublishDate.ToNameMonthDayNumberCommaYear().ToUpper();

            // Documents are gathered locally and assigned once at the end. Images is reset first,
            // so a reload whose content has no gallery field clears the old images. Description is
            // not reset, so it keeps its previous value when the field is absent.
            List<DocumentItem> documents = new List<DocumentItem>();
            Images = new List<string>();

            if (boardContent?.Content?.ContentFields != null)
            {
                foreach (ContentField field in boardContent.Content.ContentFields)
                {
                    string path = field?.Path;

                    if (path != null)
                    {
                        switch (path)
                        {
                            // If a path occurs twice, a later description or gallery field
                            // overwrites the earlier one, while document entries keep adding up.
                            case DESCRIPTION_PATH:

                                Description = field?.Value?.FirstOrDefault();

                                break;

                            case IMAGE_GALLERY_PATH:

                                // Media with empty URLs are skipped. If the field has no Media at
                                // all, Images becomes null rather than an empty list.
                                Images = field?.Media?.Where(m => !string.IsNullOrEmpty(m?.Url))?.Select(m => RouterUtils.GetGraphQLUrlImage(m.Url))?.ToList();

                                break;

                            case DOCUMENTS_PATH:

                                if (field?.ContentFields != null)
                                {
                                    // Each entry here is a group of fields for one document, and
                                    // the title and file are looked up by path within that group.
                                    foreach (IEnumerable<ContentField> contentFieldDocument in field.ContentFields)
                                    {
                                        string title = contentFieldDocument?.FirstOrDefault(g => g?.Path == DOCUMENT_TITLE_PATH)?.Value?.FirstOrDefault();
                                        Media media = contentFieldDocument?.FirstOrDefault(g => g?.Path == DOCUMENT_FILE_PATH)?.Media?.FirstOrDefault();
                                        string urlImage = media?.Url;

                                        // Only a non-empty URL is converted; otherwise the
                                        // DocumentItem gets the raw null or empty value.
                                        if (!string.IsNullOrEmpty(urlImage))
                                        {
                                            urlImage = RouterUtils.GetGraphQLUrlImage(urlImage);
                                        }

                                        // A group missing its title or file is still added, with
                                        // null for the missing parts.
                                        documents.Add(new DocumentItem(title, media?.Path, urlImage));
                                    }
                                }

                                break;
                        }
                    }
                }
            }

            Documents = documents;
        }
    }
}
