/*
 * Groups the subcategory items of one category page with the name shown for that category. Both
 * constructors always leave SubCategoryItems as a new, non-null collection, empty when there is no
 * input.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// The subcategories offered for one category, with the name of that category.
    /// </summary>
    public class SubCategoryPageItem : ObservableObject
    {
        private ObservableCollection<SubCategoryItem> subCategoryItems;
        private string parentName;

        public ObservableCollection<SubCategoryItem> SubCategoryItems
        {
            get { return subCategoryItems; }
            set { SetProperty(ref subCategoryItems, value); }
        }

        public string ParentName
        {
            get { return parentName; }
            set { SetProperty(ref parentName, value); }
        }

        /// <summary>
        /// The given items are copied into a new collection, so later adds to or removals from the
        /// source sequence don't reach it; the items themselves are shared.
        /// </summary>
        public SubCategoryPageItem(IEnumerable<SubCategoryItem> subCategoryItems, string parentName)
        {
            SubCategoryItems = new ObservableCollection<SubCategoryItem>(subCategoryItems ?? Enumerable.Empty<SubCategoryItem>());
            ParentName = parentName;
        }

        /// <summary>
        /// From a category read with its subcategories (when, where, who).
        /// </summary>
        public SubCategoryPageItem(ObservationCategory category, string parentName)
        {
            // Each subcategory becomes a SubCategoryItem through whichever constructor matches its
            // type; a null category or list makes the page empty.
            var subcategories = category?.SubCategories?.Select(c => new SubCategoryItem(c));
            SubCategoryItems = new ObservableCollection<SubCategoryItem>(subcategories ?? Enumerable.Empty<SubCategoryItem>());
            // The name comes from the caller, not from the category.
            ParentName = parentName;
        }
    }
}
