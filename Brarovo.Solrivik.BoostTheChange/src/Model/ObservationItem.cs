/*
 * Builds a bindable observation either from a GraphQL content element or from a JSON item, and the
 * parameterless constructor serves a new observation whose photo the caller fills in. The element
 * constructor matches content fields by path for text, title and photo. It then splits the
 * element's categories into when, where and who lists by their configured parent ids. The JSON
 * constructor reads only text, title and photo, so the three subcategory lists stay null there, as
 * they do after the parameterless constructor. Every setter goes through SetProperty, so bound
 * views hear each change.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// One observation: photo and text, plus the when, where and who subcategories chosen for
    /// it. A new observation being written also carries the picked photo (Image, ImageSource).
    /// </summary>
    public class ObservationItem : ObservationBaseItem
    {
        private string description;
        private string translatedDescription;
        private byte[] image;
        private ImageSource imageSource;
        private string imageThumbnail;
        private string defaultLanguage;
        private DateTime? publishDate;
        private ObservableCollection<SubCategoryItem> whereCategoryItems;
        private ObservableCollection<SubCategoryItem> whenCategoryItems;
        private ObservableCollection<SubCategoryItem> whoCategoryItems;

        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }

        public string TranslatedDescription
        {
            get { return translatedDescription; }
            set { SetProperty(ref translatedDescription, value); }
        }

        /// <summary>
        /// Bytes of the photo picked for a new observation.
        /// </summary>
        public byte[] Image
        {
            get { return image; }
            set { SetProperty(ref image, value); }
        }

        public ImageSource ImageSource
        {
            get { return imageSource; }
            set { SetProperty(ref imageSource, value); }
        }

        /// <summary>
        /// Address of the published photo.
        /// </summary>
        public string ImageThumbnail
        {
            get { return imageThumbnail; }
            set { SetProperty(ref imageThumbnail, value); }
        }

        public string DefaultLanguage
        {
            get { return defaultLanguage; }
            set { SetProperty(ref defaultLanguage, value); }
        }

        public DateTime? PublishDate
        {
            get { return publishDate; }
            set { SetProperty(ref publishDate, value); }
        }

        public ObservableCollection<SubCategoryItem> WhereCategoryItems
        {
            get { return whereCategoryItems; }
            set { SetProperty(ref whereCategoryItems, value); }
        }

        public ObservableCollection<SubCategoryItem> WhenCategoryItems
        {
            get { return whenCategoryItems; }
            set { SetProperty(ref whenCategoryItems, value); }
        }

        public ObservableCollection<SubCategoryItem> WhoCategoryItems
        {
            get { return whoCategoryItems; }
            set { SetProperty(ref whoCategoryItems, value); }
        }

        public ObservationItem()
        {
        }

        /// <summary>
        /// Reads a GraphQL element; the base constructor runs first with the same element.
        /// </summary>
        public ObservationItem(BCBaseElement element) : base(element)
        {
            DefaultLanguage = element.DefaultLanguage;
            PublishDate = element.PublishDate;

            // A null Content or ContentFields gives an empty loop, so every text field stays null.
            foreach (ContentField field in element.Content?.ContentFields ?? Enumerable.Empty<ContentField>())
            {
                // A null field gives a null path, which matches no case and is skipped; a path
                // repeated later overwrites the earlier value.
                switch (field?.Path)
                {
                    case DESCRIPTION_PATH:
                        // Only the first value of a multi-valued field is kept.
                        Description = field.Value?.FirstOrDefault();
                        break;
                    case IMAGE_PATH:
                        // If there is no media, the null-conditional chain stops before
                        // GetGraphQLUrlImage and the thumbnail stays null.
                        ImageThumbnail = field.Media?.FirstOrDefault()?.Url.GetGraphQLUrlImage(RouterUtils.ErrorImageEnum.BT_OBSERVATION);
                        break;
                    case TITLE_PATH:
                        Title = field.Value?.FirstOrDefault();
                        break;
                }
            }

            // The when, where and who subcategories are the content's categories placed under
            // the three configured categories.
            var configuration = ConfigurationFacade.Configuration.BoostTheChange;
            // Each list is always a new, non-null collection, empty when Categories is null or
            // nothing matches. A category whose parent is none of the three ids lands in no list,
            // and the configured id is looked up again for each category.
            WhenCategoryItems = new ObservableCollection<SubCategoryItem>(element.Categories?.Where(c => c.ParentId == configuration["whencategoryId"].ToString()).Select(c => new SubCategoryItem(c)) ?? Enumerable.Empty<SubCategoryItem>());
            WhereCategoryItems = new ObservableCollection<SubCategoryItem>(element.Categories?.Where(c => c.ParentId == configuration["wherecategoryId"].ToString()).Select(c => new SubCategoryItem(c)) ?? Enumerable.Empty<SubCategoryItem>());
            WhoCategoryItems = new ObservableCollection<SubCategoryItem>(element.Categories?.Where(c => c.ParentId == configuration["whocategoryId"].ToString()).Select(c => new SubCategoryItem(c)) ?? Enumerable.Empty<SubCategoryItem>());
        }

        /// <summary>
        /// Reads a JSON item; the notification arguments go only to the base constructor.
        /// </summary>
        public ObservationItem(BCJasonBaseItem item, string notificationType = "", string notificationNewContentId = "")
            : base(item, notificationType, notificationNewContentId)
        {
            Description = item.Fields?.Description;
            Title = item.Fields?.Title;
            // A missing Fields or Image leaves the thumbnail null, without calling
            // GetGraphQLUrlImage.
            ImageThumbnail = item.Fields?.Image?.Url.GetGraphQLUrlImage(RouterUtils.ErrorImageEnum.BT_OBSERVATION);
        }
    }
}
