using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// The observation categories of the site, in the order the service returns them.
    /// </summary>
    public class CategoryPageItem : ObservableObject
    {
        private ObservableCollection<CategoryItem> categoryItems;

        public ObservableCollection<CategoryItem> CategoryItems
        {
            get { return categoryItems; }
            set { SetProperty(ref categoryItems, value); }
        }

        /// <summary>
        /// A null page gives an empty list.
        /// </summary>
        public CategoryPageItem(ObservationCategoryPageItem categoryPage)
        {
            CategoryItems = new ObservableCollection<CategoryItem>(
                categoryPage?.Items?.Where(category => category != null).Select(category => new CategoryItem(category)) ?? Enumerable.Empty<CategoryItem>());
        }

        /// <summary>
        /// Copies of the categories, for screens that mark their own selection.
        /// </summary>
        public ObservableCollection<CategoryItem> GetCategoryItemsCopy()
        {
            return new ObservableCollection<CategoryItem>(CategoryItems.Select(category => new CategoryItem(category)));
        }
    }
}
