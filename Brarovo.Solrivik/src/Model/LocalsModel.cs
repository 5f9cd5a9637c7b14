/*
 * Turns content-service article data into bindable view models. LocalsArticlePageItem appends
 * pages of ArticleContent as LocalsArticleItem instances and tracks whether another page may
 * exist. Each article walks its content fields by path to pick its image, video, title and
 * sections, and each section gathers its gallery into LocalsMediaItem entries. LocalsHeaderItem
 * builds a header image and a list of selectable LocalsSectionItem categories, and reports which
 * one is current. LocalsMediaItem is built only through its two factories, which resolve the raw
 * URL and set the image or video flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using System.Collections.ObjectModel;

namespace Brarovo.Solrivik.Model
{
    public class LocalsArticleItem : ObservableObject
    {
        /// <summary>
        /// These values are matched against ContentField.Path. The section constants name the child
        /// paths inside one section entry.
        /// </summary>
        private const string IMAGE_PATH = "image";
        private const string VIDEO_PATH = "video";
        private const string TITLE_PATH = "title";
        private const string SECTION_PATH = "section";
        private const string SECTION_SUBTITLE_PATH = "subtitle";
        private const string SECTION_DESCRIPTION_PATH = "description";
        private const string SECTION_GALLERY_PATH = "gallery";
        private const string SECTION_GALLERY_IMAGE_PATH = "gallery_image";
        private const string SECTION_GALLERY_VIDEO_PATH = "gallery_video";

        private string idArticle;
        private string title;
        private LocalsMediaItem imageMediaItem;
        private LocalsMediaItem videoMediaItem;
        private string date;
        private bool allowsComments;
        private int countComments;
        private bool allowsLikes;
        private int countLikes;
        private bool iLike;
        private IList<LocalsMediaItem> galleryMediaItems;
        private IList<string> categoriesId;
        private ObservableCollection<LocalsArticleSectionItem> sections;

        /// <summary>
        /// Comes from the content record itself, separate from Title, which is read from the title
        /// field.
        /// </summary>
        public string TitleContent { get; private set; }

        public string IdArticle
        {
            get => this.idArticle;
            set => this.SetProperty(ref this.idArticle, value);
        }

        public string Title
        {
            get => this.title;
            set => this.SetProperty(ref this.title, value);
        }
        

        public LocalsMediaItem ImageMediaItem
        {
            get => this.imageMediaItem;
            set => this.SetProperty(ref this.imageMediaItem, value);
        }

        public LocalsMediaItem VideoMediaItem
        {
            get => this.videoMediaItem;
            set => this.SetProperty(ref this.videoMediaItem, value);
        }


        /// <summary>
        /// When both exist, the video is preferred over the image.
        /// </summary>
        public LocalsMediaItem MainMediaItem => this.VideoMediaItem ?? this.ImageMediaItem;

        /// <summary>
        /// Prefers the image URL and otherwise uses the video's thumbnail URL, so a video-only
        /// article still has a listing picture. It is null when neither exists.
        /// </summary>
        public string ListingImage => this.ImageMediaItem?.ImageUrl ?? this.VideoMediaItem?.ImageUrl;

        public string Date
        {
            get => this.date; 
            set => this.SetProperty(ref this.date, value);
        }

        public bool AllowsComments 
        { 
            get => this.allowsComments; 
            set => this.SetProperty(ref this.allowsComments, value); 
        }

        public int CountComments 
        { 
            get => this.countComments; 
            set => this.SetProperty(ref this.countComments, value); 
        }

        public bool AllowsLikes 
        { 
            get => this.allowsLikes; 
            set => this.SetProperty(ref this.allowsLikes, value); 
        }

        public int CountLikes 
        { 
            get => this.countLikes; 
            set => this.SetProperty(ref this.countLikes, value); 
        }

        public bool ILike 
        { 
            get => this.iLike; 
            set => this.SetProperty(ref this.iLike, value); 
        }

        public IList<LocalsMediaItem> GalleryMediaItems 
        { 
            get => this.galleryMediaItems; 
            set => this.SetProperty(ref this.galleryMediaItems, value); 
        }

        public IList<string> CategoriesId
        {
            get => this.categoriesId;
            set => this.SetProperty(ref this.categoriesId, value);
        } 

        public ObservableCollection<LocalsArticleSectionItem> Sections 
        { 
            get => this.sections; 
            set => this.SetProperty(ref this.sections, value); 
        }

        /// <summary>
        /// Construction and refresh share Reload, so an existing item can be updated in place and
        /// keep its bindings.
        /// </summary>
        public LocalsArticleItem(ArticleContent content) => Reload(content);

        public void Reload(ArticleContent content)
        {
            // On null content nothing changes, and the previous values or defaults remain.
            if (content == null)
            {
                return;
            }

            this.IdArticle = content.ContentId;
            this.Date = content.PublishDate.GetDateTimeString("/");
            this.TitleContent = content.Content?.Title;
            this.AllowsComments = content.AllowsComments;
            this.CountComments = content.CountComments;
            this.AllowsLikes = content.AllowsLikes;
            this.CountLikes = content.CountLikes;
            this.ILike = content.ILike;
            this.CategoriesId = content.CategoriesId;
            // Gallery and sections are replaced with new empty collections on each reload.
            // ImageMediaItem, VideoMediaItem and Title keep their previous values when the new
            // content has no matching field.
            this.GalleryMediaItems = new List<LocalsMediaItem>();
            this.Sections = new ObservableCollection<LocalsArticleSectionItem>();
            if (content.Content?.ContentFields != null)
            {
                foreach (ContentField contentField in content.Content.ContentFields)
                {
                    // A null field matches no case and is skipped, and unknown paths are ignored.
                    // When a path repeats, the last occurrence wins for image, video and title,
                    // while every section field adds its sections.
                    switch (contentField?.Path)
                    {
                        case IMAGE_PATH:
                            // Only the first media entry is used; a field without media passes a
                            // null URL to the factory.
                            this.ImageMediaItem = LocalsMediaItem.CreateLocalsImageMediaItem(contentField?.Media?.FirstOrDefault()?.Url);
                            break;
                        case VIDEO_PATH:
                            this.VideoMediaItem = LocalsMediaItem.CreateLocalsVideoMediaItem(contentField?.Media?.FirstOrDefault()?.Url);
                            break;
                        case TITLE_PATH:
                            this.Title = contentField?.Value?.FirstOrDefault();
                            break;
                        case SECTION_PATH:
                            if (contentField?.ContentFields == null)
                            {
                                // Inside the switch, continue moves on to the next content field
                                // of the outer loop.
                                continue;
                            }

                            // Each inner sequence is one section. Its subtitle, description and
                            // gallery are found by path among that sequence's fields, taking the
                            // first match and its first value.
                            foreach (IEnumerable<ContentField> articleSection in contentField?.ContentFields)
                            {
                                string sectionSubtitle = articleSection.FirstOrDefault(i => i?.Path == LocalsArticleItem.SECTION_SUBTITLE_PATH)?.Value?.FirstOrDefault();
                                string sectionDescription = articleSection.FirstOrDefault(i => i?.Path == LocalsArticleItem.SECTION_DESCRIPTION_PATH)?.Value?.FirstOrDefault();
                                IList<LocalsMediaItem> sectionMediaItem = new List<LocalsMediaItem>();
                                ContentField gallerySection = articleSection.FirstOrDefault(i => i?.Path == LocalsArticleItem.SECTION_GALLERY_PATH);
                                if (gallerySection?.ContentFields != null)
                                {
                                    // Gallery entries are flattened from nested groups, dropping
                                    // null groups and fields without media.
                                    foreach (ContentField imageSection in gallerySection.ContentFields.Where(c => c != null).SelectMany(c => c).Where(f => f?.Media != null))
                                    {
                                        // Each non-null media entry becomes one item. A
                                        // gallery_image field yields images, a gallery_video field
                                        // yields videos, and any other path yields nothing. For
                                        // example, a gallery_image field with three media adds
                                        // three image items.
                                        foreach (Media video in imageSection.Media.Where(m => m != null))
                                        {
                                            LocalsMediaItem galleryImageItem = null;
                                            if (imageSection?.Path == LocalsArticleItem.SECTION_GALLERY_IMAGE_PATH)
                                            {
                                                galleryImageItem = LocalsMediaItem.CreateLocalsImageMediaItem(video.Url);
                                            }
                                            else if (imageSection?.Path == LocalsArticleItem.SECTION_GALLERY_VIDEO_PATH)
                                            {
                                                galleryImageItem = LocalsMediaItem.CreateLocalsVideoMediaItem(video.Url);
                                            }

                                            if (galleryImageItem != null)
                                            {
                                                sectionMediaItem.Add(galleryImageItem);
                                            }
                                        }
                                    }
                                }

                                // A section is added even when its subtitle, description and
                                // gallery are all empty.
                                this.Sections.Add(new LocalsArticleSectionItem(sectionSubtitle, sectionDescription, sectionMediaItem));
                            }

                            break;
                    }
                }
            }
        }
    }

    public class LocalsArticlePageItem : ObservableObject
    {
        private ObservableCollection<LocalsArticleItem> localsArticleItems;

        /// <summary>
        /// Reflects only the most recently added page.
        /// </summary>
        public bool HasMoreItems { get; private set; }
        

        public ObservableCollection<LocalsArticleItem> LocalsArticleItems
        {
            get => this.localsArticleItems; 
            set => this.SetProperty(ref this.localsArticleItems, value); 
        }

        public LocalsArticlePageItem(ArticleContentPage localsContentPage, int pageSize) => Add(localsContentPage, pageSize);

        public void Add(ArticleContentPage localsContentPage, int pageSize)
        {
            // Set before the null check, because a full page signals more items. With pageSize 20,
            // a page of 20 entries gives true and a page of 13 gives false. A null page or null
            // content compares null with 20 and gives false. The count includes entries that are
            // later skipped for having no content.
            this.HasMoreItems = localsContentPage?.Content?.Count() == pageSize;
            if (localsContentPage == null)
            {
                return;
            }

            this.FillArticle(localsContentPage.Content);
        }
        
        private void FillArticle(IEnumerable<ArticleContent> localsContent)
        {
            if (localsContent == null)
            {
                return;
            }

            // Created on the first non-null page and then appended to, so later pages add to the
            // same instance.
            if (this.LocalsArticleItems == null)
            {
                this.LocalsArticleItems = new ObservableCollection<LocalsArticleItem>();
            }

            // Entries whose inner Content is null are not turned into articles.
            foreach (ArticleContent content in localsContent.Where(f => f?.Content != null))
            {
                this.LocalsArticleItems.Add(new LocalsArticleItem(content));
            }
        }
    }

    public class LocalsArticleSectionItem : ObservableObject
    {
        private string subtitle;
        private string description;
        private IList<LocalsMediaItem> galleryMediaItems;

        public string Subtitle
        {
            get => this.subtitle;
            set => this.SetProperty(ref this.subtitle, value);
        }

        public string Description
        {
            get => this.description;
            set => this.SetProperty(ref this.description, value);
        }

        public IList<LocalsMediaItem> GalleryMediaItems
        {
            get => this.galleryMediaItems;
            set => this.SetProperty(ref this.galleryMediaItems, value);
        }

        public LocalsArticleSectionItem(string subtitle, string description, IList<LocalsMediaItem> galleryMedia)
        {
            this.Subtitle = subtitle;
            this.Description = description;
            this.GalleryMediaItems = galleryMedia;
        }
    }

    /// <summary>
    /// Holds a header image and selectable categories. CurrentScrollX is a plain stored value with
    /// no change notification.
    /// </summary>
    public class LocalsHeaderItem
    {
        private const string IMAGE_PATH = "image";

        public string Image { get; }

        public IList<LocalsSectionItem> SectionItems { get; }
        
        public double CurrentScrollX { get; set; }

        public LocalsHeaderItem(Header header)
        {
            // A null header leaves Image and SectionItems null; the methods below tolerate a null
            // SectionItems.
            if (header == null)
            {
                return;
            }

            // Takes the first media URL of the first field with path image and non-empty media,
            // from the first content of the header's page, then resolves it through RouterUtils.
            string imageUrl = header.ContentPage?.Content?.FirstOrDefault()?.Content?.ContentFields
                ?.FirstOrDefault(c => c != null && c.Path == LocalsHeaderItem.IMAGE_PATH && c.Media.IsNotNullOrEmpty())?.Media?.FirstOrDefault()?.Url;
            this.Image = RouterUtils.GetGraphQLUrlImage(imageUrl);

            // Each subcategory becomes a section item. The list is null when the category or its
            // subcategories are missing.
            this.SectionItems = header?.Category?.SubCategories?.Select(c => new LocalsSectionItem(c))?.ToList();
        }

        public void MarkSectionAsSelected(string localsSectionTypeId)
        {
            if (this.SectionItems == null)
            {
                return;
            }

            foreach (LocalsSectionItem localsSection in this.SectionItems)
            {
                // Selects every section whose id matches and clears all others, so an unknown id
                // leaves none selected.
                localsSection.IsSelected = localsSection.CategoryId == localsSectionTypeId;
            }
        }

        public string GetCurrentSelectedSection()
        {
            string idSelected = this.SectionItems?.FirstOrDefault(s => s.IsSelected)?.CategoryId;
            if (idSelected == null)
            {
                // The fallback order is the selected section, then the first section, then the
                // configured home category id. With nothing selected and sections A and B, A's id
                // is returned.
                idSelected = this.SectionItems?.FirstOrDefault()?.CategoryId ?? LocalsSectionTypeUtils.HomeCategoryId;
            }
            
            return idSelected;
        }

        /// <summary>
        /// Unlike GetCurrentSelectedSection, this has no fallback and returns null when nothing is
        /// selected.
        /// </summary>
        public LocalsSectionItem GetCurrentSelectedSectionItem() => this.SectionItems?.FirstOrDefault(s => s.IsSelected);
    }

    public class LocalsMediaItem : ObservableObject
    {
        private string imageUrl;
        private string url;

        /// <summary>
        /// Private, so items come only from the factories, which also set IsVideo and IsImage.
        /// </summary>
        private LocalsMediaItem(string url, string imageUrl)
        {
            this.Url = url;
            this.ImageUrl = imageUrl;
        }

        public bool IsVideo { get; private set; }

        public bool IsImage { get; private set; }

        public string ImageUrl
        {
            get => this.imageUrl; 
            set => this.SetProperty(ref this.imageUrl, value); 
        }

        public string Url 
        { 
            get => this.url; 
            set => this.SetProperty(ref this.url, value); 
        }

        public static LocalsMediaItem CreateLocalsImageMediaItem(string url)
        {
            url = RouterUtils.GetGraphQLUrlImage(url);
            // Image items use the same resolved URL for both the content and the preview.
            return new LocalsMediaItem(url, url) { IsVideo = false, IsImage = true };
        }

        public static LocalsMediaItem CreateLocalsVideoMediaItem(string url)
        {
            url = RouterUtils.GetGraphQLUrlImage(url);
            // The playable Url is the resolved URL with the LocalsValue site id inserted by
            // RouterUtils. The preview appends &thumb=0 to the resolved URL, so a resolved URL u
            // gives ImageUrl u&thumb=0.
            return new LocalsMediaItem(RouterUtils.InsertSiteIdGraphQLUrlsContent(url, SiteHeadersGlobals.LocalsValue), url + "&thumb=0") { IsVideo = true, IsImage = false };
        }
    }
}
