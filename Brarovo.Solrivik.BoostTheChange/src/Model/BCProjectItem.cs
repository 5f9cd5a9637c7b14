/*
 * BCProjectItem is an observable project model filled from one of two source shapes: a
 * BCJasonBaseItem, through the constructor that can also attach a notification, or a BCBaseElement
 * whose content fields are keyed by path strings and parsed in ReloadBCBaseProject. Both routes
 * pick the category from BCGlobals.CategoryPageItem by matching category ids, take the subcategory
 * under it, and derive the status from categories whose parent id equals the configured
 * projectStatusCategoryId. Both also set Translatable by comparing the content's languages with
 * the current locale. The BCBaseElement route also fills title, image, goals, statistics, team,
 * link and observation ids built from tags.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using System.Collections.Generic;
using System;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;
using Brarovo.Solrivik.BoostTheChange.Utils;
using System.Linq;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    public class BCProjectItem : ObservableObject
    {

        #region paths
        /// <summary>
        /// These strings are compared with ContentField.Path in ReloadBCBaseProject; a field whose
        /// path matches none of them is skipped.
        /// </summary>
        public const string TITLE_PATH = "title";
        private const string IMAGE_PATH = "image";
        public const string DESCRIPTION_PATH = "description";
        public const string GOALS_PATH = "goals";
        public const string SCOPE_PATH = "scope";
        public const string NUMBERS_PATH = "numbers";
        public const string NUMBER_PATH = "number";
        public const string CONCEPT_PATH = "concept";
        public const string TEAM_PATH = "team";
        private const string NAME_PATH = "name";
        public const string JOB_PATH = "job";
        private const string LINK_PATH = "link";


        #endregion

        #region properties

        private string contentId;

        public string ContentId
        {
            get { return contentId; }
            set { SetProperty(ref contentId, value); }
        }

        private string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        private string translatedTitle;
        public string TranslatedTitle
        {
            get => translatedTitle;
            set => SetProperty(ref translatedTitle, value);
        }

        /// <summary>
        /// Set only from a category whose parent id equals the configured projectStatusCategoryId,
        /// and stored upper-cased.
        /// </summary>
        private string status;
        public string Status
        {
            get => status;
            set => SetProperty(ref status, value);
        }

        /// <summary>
        /// The status category name formatted into the bc_project_long_status resource, then
        /// upper-cased as a whole.
        /// </summary>
        private string longStatus;
        public string LongStatus
        {
            get => longStatus;
            set => SetProperty(ref longStatus, value);
        }


        /// <summary>
        /// Holds the medium thumbnail URL string, not the media object itself.
        /// </summary>
        private string image;
        public string Image
        {
            get => image;
            set => SetProperty(ref image, value);
        }

        private string description;
        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        private string translatedDescription;
        public string TranslatedDescription
        {
            get => translatedDescription;
            set => SetProperty(ref translatedDescription, value);
        }

        /// <summary>
        /// Goals, Statistics, Members and InspiredObservationUuids are only created in
        /// ReloadBCBaseProject, so they stay null after the BCJasonBaseItem constructor.
        /// </summary>
        private List<string> goals;
        public List<string> Goals
        {
            get => goals;
            set => SetProperty(ref goals, value);
        }

        private string scope;
        public string Scope
        {
            get => scope;
            set => SetProperty(ref scope, value);
        }

        private string translatedScope;
        public string TranslatedScope
        {
            get => translatedScope;
            set => SetProperty(ref translatedScope, value);
        }

        private List<BCStatistic> statistics;
        public List<BCStatistic> Statistics
        {
            get => statistics;
            set => SetProperty(ref statistics, value);
        }

        private List<BCTeamMember> members;
        public List<BCTeamMember> Members
        {
            get => members;
            set => SetProperty(ref members, value);
        }

        /// <summary>
        /// The first category page item whose CategoryParent.SubCategoryId equals any of the
        /// project's category ids; null when the global category page is not loaded or nothing
        /// matches.
        /// </summary>
        private CategoryItem selectedCategory;
        public CategoryItem SelectedCategory
        {
            get => selectedCategory;
            set => SetProperty(ref selectedCategory, value);
        }

        private SubCategoryItem subCategoryItem;
        public SubCategoryItem SubCategoryItem
        {
            get => subCategoryItem;
            set => SetProperty(ref subCategoryItem, value);
        }

        private string link;
        public string Link
        {
            get => link;
            set => SetProperty(ref link, value);
        }

        private NotificationItem notification;
        public NotificationItem Notification
        {
            get => notification;
            set => SetProperty(ref notification, value);
        }

        /// <summary>
        /// True when neither the full locale nor its language part is among the content languages.
        /// For locale "es-ES", both "es_ES" and "es" are checked: languages ["en"] gives true,
        /// ["es"] gives false.
        /// </summary>
        private bool translatable;
        public bool Translatable
        {
            get => translatable;
            set => SetProperty(ref translatable, value);
        }

        /// <summary>
        /// Each entry is the configured siteId, a dot, then a tag name.
        /// </summary>
        private List<string> inspiredObservationUuids;
        public List<string> InspiredObservationUuids
        {
            get => inspiredObservationUuids;
            set => SetProperty(ref inspiredObservationUuids, value);
        }
        #endregion
        #region constructors

        /// <summary>
        /// The empty-string defaults mean no notification; a notification is created only when
        /// NotificationType is non-empty. NotificationNewContentId is passed through to it
        /// unchanged.
        /// </summary>
        public BCProjectItem(BCJasonBaseItem item, string NotificationType = "", string NotificationNewContentId = "")
        {

            ContentId = item.ContentId;
            Description = item.Fields.Description;
            Title = item.Fields.Title;
            if(!string.IsNullOrEmpty(NotificationType))
            {
                Notification = new NotificationItem(NotificationType, NotificationNewContentId);
            }
            if(item?.Categories != null)
            {
                // Category page items are compared by their parent's SubCategoryId against each
                // category id of the item; the first match in page order wins.
                this.SelectedCategory = BCGlobals.CategoryPageItem?.CategoryItems?.Where(category => item.Categories.Any(c => category.CategoryParent?.SubCategoryId == c.CategoryId)).FirstOrDefault();
                // The notification title is filled only when it is still empty and a category was
                // found, by formatting bc_new_project with that category's title.
                if (Notification != null && SelectedCategory != null && Notification.Title.IsNullOrEmpty())
                {
                    Notification.Title = string.Format(TextResources.bc_new_project, this.SelectedCategory.Title);

                }
                    // Every subcategory is checked against both rules below, so when several
                    // match, the last one in the list sets SubCategoryItem or Status.
                    foreach (BCSubcategory category in item.Categories)
                {
                    if (category.ParentCategoryId == SelectedCategory?.CategoryParent.SubCategoryId)
                    {
                        SubCategoryItem = new SubCategoryItem(category);
                    }

                    // The BoostTheChange configuration is cast to a dictionary and read by the
                    // projectStatusCategoryId key; the parent id is compared with it by string
                    // Equals.
                    if (category.ParentCategoryId.Equals(((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["projectStatusCategoryId"].ToString()))
                    {
                        Status = category.CategoryName.ToUpper();
                        LongStatus = String.Format(TextResources.bc_project_long_status, category.CategoryName).ToUpper();
                    }
                }
            }

            //Translation
            if (item.Languages != null)
            {
                // Hyphens become underscores so the locale is compared in the underscore form, and
                // the first Split element is the bare language code.
                var currentLocale = LocalizeService.GetLocale().Replace('-', '_');
                var localeFull = currentLocale.Split('_');

                this.Translatable = !item.Languages.Contains(currentLocale) && !item.Languages.Contains(localeFull[0]);
            }
        }


        /// <summary>
        /// Delegates to ReloadBCBaseProject; a null project leaves every property at its default.
        /// </summary>
        public BCProjectItem(BCBaseElement project)
        {
            this.ReloadBCBaseProject(project);
        }

        /// <summary>
        /// Also public, so an existing item can be refreshed; the lists are recreated before
        /// parsing, so repeated calls do not pile up goals, statistics or tags.
        /// </summary>
        public void ReloadBCBaseProject(BCBaseElement project)
        {
            if (project == null)
            {
                return;
            }

            ContentId = project.ContentId;
            Goals = new List<string>();
            Statistics = new List<BCStatistic>();
            Members = new List<BCTeamMember>();
            InspiredObservationUuids = new List<string>();
            // Fields are handled in order, so a later field with the same path overwrites a
            // single-valued property, while goals keep appending.
            if (project.Content?.ContentFields != null)
            {
                foreach (var field in project.Content.ContentFields)
                {
                    switch (field.Path)
                    {
                        case TITLE_PATH:
                            // Title, description, scope and link each take only the first string
                            // of the field value, or null when the value is null or empty.
                            Title = ((IEnumerable<string>)field.Value)?.FirstOrDefault();
                            break;
                        case IMAGE_PATH:
                            // Only the first media entry is used; its URL is converted by
                            // RouterUtils.GetGraphQLUrlImage, and its first version's mime type
                            // decides the thumbnail type.
                            var media = ((IEnumerable<Media>)field.Media)?.FirstOrDefault();
                            var url = RouterUtils.GetGraphQLUrlImage(media?.Url);
                            var miMeType = ((IEnumerable<MediaVersion>)media?.MediaVersions)?.FirstOrDefault()?.MimeType;
                            // Counts as a GIF only when the first media version reports the GIF
                            // mime type; a missing media or version falls back to Image.
                            var type = miMeType == MimeType.GetMimeTypeGif() ? Comun.Model.BaseMediaItem.MediaTypeEnum.Gif : Comun.Model.BaseMediaItem.MediaTypeEnum.Image;
                            // Only the medium size of the thumbnail is kept.
                            Image = new ThumbnailItem(url, type).Medium;
                            break;
                        case DESCRIPTION_PATH:
                            Description = ((IEnumerable<string>)field.Value)?.FirstOrDefault();
                            break;
                        case GOALS_PATH:
                            // Every goal string is appended in source order, after any goals from
                            // earlier fields with the same path.
                            if (field.Value != null)
                            {
                                foreach (string goal in field.Value)
                                {
                                    Goals.Add(goal);
                                }
                            }

                            break;
                        case SCOPE_PATH:
                            Scope = ((IEnumerable<string>)field.Value)?.FirstOrDefault();
                            break;
                        case NUMBERS_PATH:
                            // Each element of ContentFields is a group of sub-fields describing
                            // one statistic; within a group, a later number or concept overwrites
                            // an earlier one.
                            if (field.ContentFields != null)
                            {
                                foreach (IEnumerable<ContentField> statisticField in field.ContentFields)
                                {
                                    string stat = null;
                                    string concept = null;
                                    foreach (var f in statisticField)
                                    {
                                        switch (f?.Path)
                                        {
                                            case NUMBER_PATH:
                                                stat = ((IEnumerable<string>)f.Value)?.FirstOrDefault();
                                                break;
                                            case CONCEPT_PATH:
                                                concept = ((IEnumerable<string>)f.Value)?.FirstOrDefault();
                                                break;
                                        }
                                    }

                                    // A statistic is kept only when both its number and concept
                                    // are non-empty; partial groups are dropped.
                                    if (!string.IsNullOrEmpty(stat) && !string.IsNullOrEmpty(concept))
                                    {
                                        // Adds to the list created at the start of the reload,
                                        // which is the same list that Statistics returns.
                                        statistics.Add(new BCStatistic() { Number = stat, Concept = concept });
                                    }
                                }
                            }

                            break;
                        case TEAM_PATH:
                            if (field.ContentFields != null)
                            {
                                // The backing field is replaced directly, so members gathered from
                                // an earlier team field are discarded and no change notification
                                // is raised for Members.
                                members = new List<BCTeamMember>();
                                foreach (IEnumerable<ContentField> teamMember in field.ContentFields)
                                {
                                    string name = null;
                                    string job = null;
                                    foreach (var f in teamMember)
                                    {
                                        switch (f?.Path)
                                        {
                                            case NAME_PATH:
                                                name = ((IEnumerable<string>)f.Value)?.FirstOrDefault();
                                                break;
                                            case JOB_PATH:
                                                job = ((IEnumerable<string>)f.Value)?.FirstOrDefault();
                                                break;
                                        }
                                    }

                                    // As with statistics, a team member is kept only when both
                                    // name and job are non-empty.
                                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(job))
                                    {
                                        members.Add(new BCTeamMember() { Name = name, Job = job });
                                    }
                                }
                            }

                            break;
                        case LINK_PATH:
                            Link = ((IEnumerable<string>)field.Value)?.FirstOrDefault();
                            break;
                    }
                }
            }

            // Category matching works as in the other constructor but reads Category.ParentId; a
            // later matching category again overwrites SubCategoryItem and Status.
            if (project?.Categories != null)
            {
                SelectedCategory = BCGlobals.CategoryPageItem?.CategoryItems?.Where(category => project.Categories.Any(c => category.CategoryParent?.SubCategoryId == c.CategoryId)).FirstOrDefault();
                foreach (Category category in project.Categories)
                {
                    if (category.ParentId == SelectedCategory?.CategoryParent.SubCategoryId)
                    {
                        SubCategoryItem = new SubCategoryItem(category);
                    }

                    if (category.ParentId.Equals(((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["projectStatusCategoryId"].ToString()))
                    {
                        Status = category.CategoryName.ToUpper();
                        LongStatus = string.Format(TextResources.bc_project_long_status, category.CategoryName).ToUpper();
                    }
                }
            }
            if (project?.Tags != null)
            {
                // The siteId is read once from the BoostTheChange configuration dictionary and
                // used as the prefix for every tag, for example siteId "abc" and tag "42" give
                // "abc.42".
                var siteId = ((System.Collections.Generic.Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["siteId"].ToString();
                foreach (Tag t in project.Tags)
                {
                    InspiredObservationUuids.Add(string.Concat(siteId, ".", t.Name));
                }
            }
            // project is known to be non-null here because of the early return at the top of the
            // method.
            if (project.Languages != null)
            {
                var currentLocale = LocalizeService.GetLocale().Replace('-', '_');
                var localeFull = currentLocale.Split('_');

                this.Translatable = !project.Languages.Contains(currentLocale) && !project.Languages.Contains(localeFull[0]);
            }
        }

        #endregion
    }
}
