/*
 * Tells whether a category id is one of the six "others" category ids held in the BoostTheChange
 * configuration section.
 */
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Utils
{
    public class CategoriesUtils
    {
        public static bool IsOthersSubcategory(string categoryId)
        {
            // Each configured value is turned into text with ToString and compared with ==, which
            // is an ordinal, case-sensitive match. The first match returns true; if none of the
            // six match, the method returns false.
            if (ConfigurationFacade.Configuration.BoostTheChange["othersPeopleCategoryId"].ToString() == categoryId ||
                ConfigurationFacade.Configuration.BoostTheChange["othersSpacesCategoryId"].ToString() == categoryId ||
                ConfigurationFacade.Configuration.BoostTheChange["othersProductCategoryId"].ToString() == categoryId ||
                ConfigurationFacade.Configuration.BoostTheChange["othersWhenCategoryId"].ToString() == categoryId ||
                ConfigurationFacade.Configuration.BoostTheChange["othersWhereCategoryId"].ToString() == categoryId ||
                ConfigurationFacade.Configuration.BoostTheChange["othersWhoCategoryId"].ToString() == categoryId)
            {
                return true;
            }

            return false;
        }
    }
}
