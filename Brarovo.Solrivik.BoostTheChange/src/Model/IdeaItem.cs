/*
 * Holds one idea as bindable properties. Reload fills it from a service BCIdea by reading the
 * content fields by path, the selected category, the checked goals, the tags, an author display
 * line and a translatable flag. The translated text properties and Link are only read and written,
 * never derived here. The copy constructor duplicates a subset of the values from another
 * IdeaItem. Several values depend on configuration read through ConfigurationFacade, and
 * SelectedCategory depends on BCGlobals.CategoryPageItem.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.ObjectModel;
using System.Linq;
using DateTime = System.DateTime;

namespace Brarovo.Solrivik.BoostTheChange.Model
{   
    public class IdeaItem : ObservableObject
    {
        /// <summary>
        /// These path names are matched against ContentField.Path in Reload. Only the public ones
        /// can be used by other code to build or look up fields.
        /// </summary>
        public const string SOLUTION_PATH = "solution";
        public const string IMPACT_PATH = "impact";
        public const string INSPIRATION_PATH = "inspiration";
        public const string NEEDS_PATH = "needs";
        public const string BUDGET_PATH = "budget";
        public const string WHO_PATH = "who";
        public const string TIME_PATH = "time";
        public const string RISKS_PATH = "risks";
        private const string LINK_PATH = "link";
        /// <summary>
        /// Static initializers read these tag ids from configuration when the type is first used.
        /// Reload then skips them when it picks the tag that becomes Uuid.
        /// </summary>
        private static readonly string MAIN = ConfigurationFacade.Configuration.BoostTheChange["tagmain"].ToString();
        private static readonly string PRIORITY = ConfigurationFacade.Configuration.BoostTheChange["tagPriority"].ToString();
        private static readonly string OFFICIALRESPONSE = ConfigurationFacade.Configuration.BoostTheChange["tagOfficialResponse"].ToString();
        private string contentId;
        private CategoryItem selectedCategory;
        private string defaultLanguage;
        private DateTime? publishDate;
        private string uuid;
        private ObservableCollection<TagItem> tags;
        private string solution;
        private string translatedSolution;
        private ObservableCollection<GoalItem> goals;
        private string impact;
        private string translatedImpact;
        private string inspiration;
        private string translatedInspiration;
        private string needs;
        private string translatedNeeds;
        private string budget;
        private string translatedBudget;
        private string who;
        private string translatedWho;
        private string time;
        private string translatedTime;
        private string risks;
        private string translatedRisks;
        private string link;
        private string user;
        private string authorId;
        private bool translatable;

        public string ContentId
        {
            get { return contentId; }
            set { SetProperty(ref contentId, value); }
        }
        public CategoryItem SelectedCategory
        {
            get { return selectedCategory; }
            set { SetProperty(ref selectedCategory, value); }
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

        public string Uuid
        {
            get { return uuid; }
            set { SetProperty(ref uuid, value); }
        }

        public string UuidNoSite
        {
            // Removes the configured siteId followed by a dot everywhere it occurs in the uuid.
            // With siteId "S" and uuid "S.123" this returns "123". A null uuid stays null.
            get { return uuid?.Replace(ConfigurationFacade.Configuration.BoostTheChange["siteId"].ToString() + ".", ""); }
        }

        public ObservableCollection<TagItem> Tags
        {
            get { return tags; }
            set { SetProperty(ref tags, value); }
        }

        public string Solution
        {
            get { return solution; }
            set { SetProperty(ref solution, value); }
        }

        public string TranslatedSolution
        {
            get { return translatedSolution; }
            set { SetProperty(ref translatedSolution, value); }
        }

        public ObservableCollection<GoalItem> Goals
        {
            get { return goals; }
            set { SetProperty(ref goals, value); }
        }
       
        public string Impact
        {
            get { return impact; }
            set { SetProperty(ref impact, value); }
        }

        public string TranslatedImpact
        {
            get { return translatedImpact; }
            set { SetProperty(ref translatedImpact, value); }
        }

        public string Inspiration
        {
            get { return inspiration; }
            set { SetProperty(ref inspiration, value); }
        }

        public string TranslatedInspiration
        {
            get { return translatedInspiration; }
            set { SetProperty(ref translatedInspiration, value); }
        }
        public string Needs
        {
            get { return needs; }
            set { SetProperty(ref needs, value); }
        }

        public string TranslatedNeeds
        {
            get { return translatedNeeds; }
            set { SetProperty(ref translatedNeeds, value); }
        }

        public string Budget
        {
            get { return budget; }
            set { SetProperty(ref budget, value); }
        }

        public string TranslatedBudget
        {
            get { return translatedBudget; }
            set { SetProperty(ref translatedBudget, value); }
        }

        public string Who
        {
            get { return who; }
            set { SetProperty(ref who, value); }
        }

        public string TranslatedWho
        {
            get { return translatedWho; }
            set { SetProperty(ref translatedWho, value); }
        }

        public string Time
        {
            get { return time; }
            set { SetProperty(ref time, value); }
        }

        public string TranslatedTime
        {
            get { return translatedTime; }
            set { SetProperty(ref translatedTime, value); }
        }

        public string Risks
        {
            get { return risks; }
            set { SetProperty(ref risks, value); }
        }

        public string TranslatedRisks
        {
            get { return translatedRisks; }
            set { SetProperty(ref translatedRisks, value); }
        }

        public string Link
        {
            get { return link; }
            set { SetProperty(ref link, value); }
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

        public bool Translatable
        {
            get { return translatable; }
            set { SetProperty(ref translatable, value); }
        }
        
        public IdeaItem()
        {
        }

        /// <summary>
        /// Copies scalar values and the Goals reference, so both items share one goals collection.
        /// SelectedCategory, Tags, Uuid and every Translated property are not copied and stay at
        /// their defaults.
        /// </summary>
        public IdeaItem(IdeaItem idea)
        {
            ContentId = idea.ContentId;
            DefaultLanguage = idea.DefaultLanguage;
            PublishDate = idea.PublishDate;
            Solution = idea.Solution;
            Goals = idea.Goals; 
            Impact = idea.Impact;
            Inspiration = idea.Inspiration;
            Needs = idea.Needs;
            Budget = idea.Budget;
            Who = idea.Who;
            Time = idea.Time;
            Risks = idea.Risks;
            Link = idea.Link;
            User = idea.User;
            AuthorId = idea.AuthorId;
            Translatable = idea.Translatable;
        }

        public IdeaItem(BCIdea idea, ObservableCollection<GoalItem> allGoals)
        {
            Reload(idea, allGoals);
        }

        public void Reload(BCIdea idea, ObservableCollection<GoalItem> allGoals)
        {

            // A null idea leaves every property as it was.
            if (idea == null) return;

            if (idea.Categories != null)
            {
                // Picks the first globally loaded category whose parent's SubCategoryId equals any
                // of the idea's category ids. If the global page or its list is missing, or
                // nothing matches, the result is null.
                SelectedCategory = BCGlobals.CategoryPageItem
                   ?.CategoryItems
                   ?.Where(category => idea.Categories.Any(c => category.CategoryParent?.SubCategoryId == c.CategoryId))
                   .FirstOrDefault();
            }

            ContentId = idea.ContentId;
            PublishDate = idea.PublishDate;
            DefaultLanguage = idea.DefaultLanguage;
            // idea.Content must be non-null here; IdeaPageItem filters out ideas without Content
            // before constructing. Each known path stores the field's first value, and unknown
            // paths are ignored. If a path appears twice, the later field wins. Properties whose
            // path is absent keep their earlier values.
            foreach (ContentField field in idea.Content.ContentFields)
            {
                switch (field.Path)
                {
                    case SOLUTION_PATH:
                        Solution = field?.Value?.FirstOrDefault();
                        break;
                    case IMPACT_PATH:
                        Impact = field?.Value?.FirstOrDefault();
                        break;
                    case INSPIRATION_PATH:
                        Inspiration = field?.Value?.FirstOrDefault();
                        break;
                    case NEEDS_PATH:
                        Needs = field?.Value?.FirstOrDefault();
                        break;
                    case BUDGET_PATH:
                        Budget = field?.Value?.FirstOrDefault();
                        break;
                    case WHO_PATH:
                        Who = field?.Value?.FirstOrDefault();
                        break;
                    case TIME_PATH:
                        Time = field?.Value?.FirstOrDefault();
                        break;
                    case RISKS_PATH:
                        Risks = field?.Value?.FirstOrDefault();
                        break;
                    case LINK_PATH:
                        Link = field?.Value?.FirstOrDefault();
                        break;
                }
            }

            //Goals
            if (idea.Categories != null && allGoals != null)
            {
                // Builds a fresh GoalItem for every entry in allGoals. It then checks those whose
                // Category.CategoryId equals one of the idea's category ids. If Categories or
                // allGoals is null, Goals keeps its previous value.
                Goals = new ObservableCollection<GoalItem>(allGoals?.Select(goal => new GoalItem(goal)));

                foreach (Category category in idea.Categories)
                {
                    foreach (GoalItem g in Goals.Where(g => category.CategoryId != null && category.CategoryId.Equals(g.Category?.CategoryId)))
                    {
                        g.IsChecked = true;
                    }
                }
            }

            //Tags
            if (idea.Tags != null)
            {
                // Every tag becomes a TagItem. Uuid takes the id of the last tag that is none of
                // the three configured tags. For tags [MAIN, "x1", PRIORITY], Uuid becomes "x1".
                // If only configured tags are present, Uuid is left unchanged.
                Tags = new ObservableCollection<TagItem>();
                foreach (Tag tag in idea.Tags)
                {
                    Tags.Add(new TagItem(tag));
                    if (tag.Id != MAIN && tag.Id != PRIORITY && tag.Id != OFFICIALRESPONSE)
                    {
                        Uuid = tag.Id;
                    }
                }
            }
            //User
            AuthorId = idea?.Author?.EmployeeId;
            // Joins the upper-cased first, middle and last names with spaces and skips empty
            // parts. First "a", no middle name and last "b" give "A B".
            User = string.Join(" ", new string[] { idea?.Author?.FirstName?.ToUpper(), idea?.Author?.MiddleName?.ToUpper(), idea?.Author?.LastName?.ToUpper() }.Where(n => !string.IsNullOrEmpty(n)));

            // The first country name and then the first work center id are appended after commas
            // when non-empty. "A B" with country "c" and work center "W1" becomes "A B, C, W1".
            User = string.IsNullOrEmpty(idea?.Author?.CountryList?.FirstOrDefault()?.Name?.ToUpper()) ? User : User + ", " + idea?.Author?.CountryList?.FirstOrDefault()?.Name?.ToUpper();
            User = string.IsNullOrEmpty(idea?.Author?.WorkCenterIdList?.FirstOrDefault()) ? User : User + ", " + idea?.Author?.WorkCenterIdList?.FirstOrDefault();

            if (idea.Languages != null)
            {
                // The locale is normalised to underscores and its language part taken. "es-ES"
                // becomes "es_ES", with language "es".
                string locale = LocalizeService.GetLocale().Replace('-', '_');
                string[] splitLocale = locale.Split(new[] { '_' });
                // Translatable is true only when the idea's languages contain neither the full
                // locale nor its language part. When Languages is null, the flag is left
                // unchanged.
                Translatable = !idea.Languages.Contains(locale) && !idea.Languages.Contains(splitLocale[0]);
            }
        }
    }
}
