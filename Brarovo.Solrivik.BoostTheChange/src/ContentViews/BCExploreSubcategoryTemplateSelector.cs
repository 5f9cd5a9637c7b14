/*
 * Picks the small view that renders each subcategory item in a Xamarin.Forms list, based on the
 * item's Name. Two reserved names map to the filter view and the view-all view, and every other
 * name falls back to the subcategory view.
 */
using Xamarin.Forms;
using Brarovo.Solrivik.BoostTheChange.Model;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    public class BCExploreSubcategoryTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// These are Name values that send an item to a special template instead of the default
        /// one.
        /// </summary>
        public static readonly string FILTER_ITEM = "FILTER_ITEM";
        public static readonly string VIEW_ALL_ITEM = "VIEW_ALL_ITEM";

        /// <summary>
        /// Each template is created once per selector, and the same instance is returned for every
        /// matching item.
        /// </summary>
        readonly Xamarin.Forms.DataTemplate filterTemplate = new Xamarin.Forms.DataTemplate(typeof(BCFilterSmallView));
        readonly Xamarin.Forms.DataTemplate viewAllTemplate = new Xamarin.Forms.DataTemplate(typeof(BCViewAllSmallView));
        readonly Xamarin.Forms.DataTemplate defaultTemplate = new Xamarin.Forms.DataTemplate(typeof(BCSubcategorySmallView));

        public BCExploreSubcategoryTemplateSelector()
        {

        }

        protected override Xamarin.Forms.DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            SubCategoryItem subCategoryItem = item as SubCategoryItem;
            // String equality here is exact and case-sensitive, so "filter_item" would get the
            // default template.
            if (subCategoryItem.Name == FILTER_ITEM)
            {
                return filterTemplate;
            }
            if (subCategoryItem.Name == VIEW_ALL_ITEM)
            {
                return viewAllTemplate;
            }
            return defaultTemplate;
        }
    }
}
