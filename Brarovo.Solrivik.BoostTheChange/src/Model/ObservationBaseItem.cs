using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// What observations and observation summaries share: identity, the group they belong to
    /// (their uuid tag and its counts), category, tags, author and translation state.
    /// </summary>
    public class ObservationBaseItem : ObservableObject
    {
        public const string TITLE_PATH = "title";
        public const string DESCRIPTION_PATH = "description";
        public const string IMAGE_PATH = "image";

        private string contentId;
        private string structureId;
        private string uuid;
        private TagItem groupTag;
        private bool hasGroup;
        private CategoryItem selectedCategory;
        private SubCategoryItem subCategoryItem;
        private string title;
        private string translatedTitle;
        private ObservableCollection<TagItem> tags;
        private NotificationItem notification;
        private bool hasResponse;
        private bool translatable;
        private string user;
        private string authorId;
        private bool selected;

        public string ContentId
        {
            get { return contentId; }
            set { SetProperty(ref contentId, value); }
        }

        public string StructureId
        {
            get { return structureId; }
            set { SetProperty(ref structureId, value); }
        }

        /// <summary>
        /// Id of the tag that groups the observations of one group ("siteId.uuid").
        /// </summary>
        public string Uuid
        {
            get { return uuid; }
            set { SetProperty(ref uuid, value); }
        }

        public string UuidNoSite
        {
            // Same rule as ideas: the configured site id plus "." is removed from the uuid.
            get { return uuid?.Replace(ConfigurationFacade.Configuration.BoostTheChange["siteId"].ToString() + ".", ""); }
        }

        /// <summary>
        /// The uuid tag with the number of observations and ideas of the group.
        /// </summary>
        public TagItem GroupTag
        {
            get { return groupTag; }
            set { SetProperty(ref groupTag, value); }
        }

        /// <summary>
        /// True when the group holds more than one observation; set from the group's count when
        /// the item is read.
        /// </summary>
        public bool HasGroup
        {
            get { return hasGroup; }
            set { SetProperty(ref hasGroup, value); }
        }

        public CategoryItem SelectedCategory
        {
            get { return selectedCategory; }
            set { SetProperty(ref selectedCategory, value); }
        }

        public SubCategoryItem SubCategoryItem
        {
            get { return subCategoryItem; }
            set { SetProperty(ref subCategoryItem, value); }
        }

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        public string TranslatedTitle
        {
            get { return translatedTitle; }
            set { SetProperty(ref translatedTitle, value); }
        }

        public ObservableCollection<TagItem> Tags
        {
            get { return tags; }
            set { SetProperty(ref tags, value); }
        }

        public NotificationItem Notification
        {
            get { return notification; }
            set { SetProperty(ref notification, value); }
        }

        /// <summary>
        /// True when the group carries the official response tag.
        /// </summary>
        public bool HasResponse
        {
            get { return hasResponse; }
            set { SetProperty(ref hasResponse, value); }
        }

        public bool Translatable
        {
            get { return translatable; }
            set { SetProperty(ref translatable, value); }
        }

        public string User
        {
            get { return user; }
            set { SetProperty(ref user, value); }
        }

        public string AuthorId
        {
            get { return authorId; }
            set { SetProperty(ref authorId, value); }
        }

        /// <summary>
        /// Chosen in a list of similar observations (radio button).
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            set { SetProperty(ref selected, value); }
        }

        public ObservationBaseItem()
        {
        }

        /// <summary>
        /// From a GraphQL content node.
        /// </summary>
        protected ObservationBaseItem(BCBaseElement element)
        {
            ContentId = element.ContentId;
            StructureId = element.StructureId;

            if (element.Categories != null)
            {
                // As for projects and ideas: the category whose own category is among the
                // content's categories, then the content's category placed under it.
                SelectedCategory = BCGlobals.CategoryPageItem?.CategoryItems
                    ?.FirstOrDefault(category => element.Categories.Any(c => category.CategoryParent?.SubCategoryId == c.CategoryId));
                var subCategory = element.Categories.FirstOrDefault(c => c.ParentId != null && c.ParentId == SelectedCategory?.CategoryParent?.SubCategoryId);
                if (subCategory != null)
                {
                    SubCategoryItem = new SubCategoryItem(subCategory);
                }
            }

            if (element.Tags != null)
            {
                Tags = new ObservableCollection<TagItem>(element.Tags.Select(tag => new TagItem(tag)));
                var uuidTag = Tags.LastOrDefault(tag => !IsConfiguredTag(tag.TagId));
                Uuid = uuidTag?.TagId;
                GroupTag = uuidTag;
                HasGroup = CountsMoreThanOne(uuidTag?.ObservationsCount);
                HasResponse = Tags.Any(tag => tag.TagId == ConfigurationFacade.Configuration.BoostTheChange["tagOfficialResponse"].ToString());
            }

            SetAuthor(element.Author);
            SetTranslatable(element.Languages);
        }

        /// <summary>
        /// From a REST item (popular observations, activity, notifications). Its tags are ids;
        /// the group counts come as totals.
        /// </summary>
        protected ObservationBaseItem(BCJasonBaseItem item, string notificationType, string notificationNewContentId)
        {
            ContentId = item.ContentId;
            StructureId = item.StructureId;

            if (item.Categories != null)
            {
                SelectedCategory = BCGlobals.CategoryPageItem?.CategoryItems
                    ?.FirstOrDefault(category => item.Categories.Any(c => category.CategoryParent?.SubCategoryId == c.CategoryId || category.CategoryParent?.SubCategoryId == c.ParentCategoryId));
                var subCategory = item.Categories.FirstOrDefault(c => c.ParentCategoryId != null && c.ParentCategoryId == SelectedCategory?.CategoryParent?.SubCategoryId);
                if (subCategory != null)
                {
                    SubCategoryItem = new SubCategoryItem(subCategory);
                }
            }

            if (item.Tags != null)
            {
                Tags = new ObservableCollection<TagItem>(item.Tags.Select(tag => new TagItem { TagId = tag }));
                Uuid = item.Tags.LastOrDefault(tag => !IsConfiguredTag(tag));
                HasResponse = item.Tags.Contains(ConfigurationFacade.Configuration.BoostTheChange["tagOfficialResponse"].ToString());
            }
            GroupTag = new TagItem
            {
                TagId = Uuid,
                ObservationsCount = item.TotalObservations.ToString(),
                IdeasCount = item.TotalIdeas.ToString()
            };
            HasGroup = item.TotalObservations > 1;

            if (!string.IsNullOrEmpty(notificationType))
            {
                Notification = new NotificationItem(notificationType, notificationNewContentId, HasGroup);
            }

            SetTranslatable(item.Languages);
        }

        /// <summary>
        /// The main, priority and official response tags mark contents; any other tag is the
        /// group's uuid.
        /// </summary>
        private static bool IsConfiguredTag(string tagId)
        {
            var configuration = ConfigurationFacade.Configuration.BoostTheChange;
            return tagId == configuration["tagmain"].ToString()
                   || tagId == configuration["tagPriority"].ToString()
                   || tagId == configuration["tagOfficialResponse"].ToString();
        }

        private static bool CountsMoreThanOne(string count)
        {
            int.TryParse(count, out int number);
            return number > 1;
        }

        private void SetAuthor(GecoUser author)
        {
            if (author == null)
            {
                return;
            }
            AuthorId = author.EmployeeId;
            // Same author line as ideas: names, then the first country and work center.
            User = string.Join(" ", new string[] { author.FirstName?.ToUpper(), author.MiddleName?.ToUpper(), author.LastName?.ToUpper() }.Where(n => !string.IsNullOrEmpty(n)));
            User = string.IsNullOrEmpty(author.CountryList?.FirstOrDefault()?.Name) ? User : User + ", " + author.CountryList.FirstOrDefault().Name.ToUpper();
            User = string.IsNullOrEmpty(author.WorkCenterIdList?.FirstOrDefault()) ? User : User + ", " + author.WorkCenterIdList.FirstOrDefault();
        }

        private void SetTranslatable(IList<string> languages)
        {
            if (languages == null)
            {
                return;
            }
            // Offered only when neither the full locale nor its language is among the content's
            // languages.
            string locale = LocalizeService.GetLocale().Replace('-', '_');
            string[] splitLocale = locale.Split('_');
            Translatable = !languages.Contains(locale) && !languages.Contains(splitLocale[0]);
        }
    }
}
