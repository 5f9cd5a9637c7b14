/*
 * Maps between section types and the category ids held in the SA configuration section.
 * Configuration is read on every call rather than cached, so changed values take effect on the
 * next lookup. For the five configured types, GetSASectionTypeFromId and
 * GetSASectionCategoryIdFromType undo each other. Unknown maps back to the fallback id the caller
 * supplies.
 */
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Model
{
    public static class SASectionTypeUtils
    {
        /// <summary>
        /// These properties read the configuration on each access, the same as the lookup methods.
        /// </summary>
        public static string HomeCategoryId => (string)ConfigurationFacade.Configuration.SA["homeSectionId"];
        public static string CollectionsCategoryId => (string)ConfigurationFacade.Configuration.SA["collectionsSectionId"];
        public const string SUMMARY_GA = "summary";

        public static SASectionType GetSASectionTypeFromId(string id)
        {
            // The checks run in a fixed order, so if two keys held the same id, the earlier type
            // wins. For example, home and trends both set to "x" returns Home.
            if (id == (string)ConfigurationFacade.Configuration.SA["homeSectionId"])
            {
                return SASectionType.Home;
            }

            if (id == (string)ConfigurationFacade.Configuration.SA["collectionsSectionId"])
            {
                return SASectionType.Collections;
            }

            if (id == (string)ConfigurationFacade.Configuration.SA["customerExperienceSectionId"])
            {
                return SASectionType.CustomerExperience;
            }

            if (id == (string)ConfigurationFacade.Configuration.SA["trendsSectionId"])
            {
                return SASectionType.Trends;
            }

            if (id == (string)ConfigurationFacade.Configuration.SA["lifestyleSectionId"])
            {
                return SASectionType.Lifestyle;
            }

            // Any id equal to none of the five configured values ends up here.
            return SASectionType.Unknown;
        }

        public static string GetSASectionCategoryIdFromType(SASectionType sASectionType, string categoryIdTypeUnknown = null)
        {
            switch (sASectionType)
            {
                case SASectionType.Home:
                    return (string)ConfigurationFacade.Configuration.SA["homeSectionId"];
                case SASectionType.Collections:
                    return (string)ConfigurationFacade.Configuration.SA["collectionsSectionId"];
                case SASectionType.CustomerExperience:
                    return (string)ConfigurationFacade.Configuration.SA["customerExperienceSectionId"];
                case SASectionType.Trends:
                    return (string)ConfigurationFacade.Configuration.SA["trendsSectionId"];
                case SASectionType.Lifestyle:
                    return (string)ConfigurationFacade.Configuration.SA["lifestyleSectionId"];
                // Unknown, and any other value not listed above, returns the caller's fallback,
                // which is null when it is omitted.
                default:
                    return categoryIdTypeUnknown;
            }
        }
    }
}
