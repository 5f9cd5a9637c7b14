/*
 * Picks the small cell view for each category item by comparing its Title with two marker strings,
 * using the plain category view for every other title.
 */
namespace Brarovo.Solrivik.BoostTheChange.ContentViews {
    using Brarovo.Solrivik.BoostTheChange.Model;
    using Brarovo.Solrivik.BoostTheChange.ViewModels;
    using Xamarin.Forms;

    public class BCExploreCategoryTemplateSelector : DataTemplateSelector {
        /// <summary>
        /// Marker titles: an item whose Title equals one of these gets the filter or view-all cell
        /// instead of a category cell.
        /// </summary>
        public static readonly string FILTER_ITEM = "FILTER_ITEM";
        public static readonly string VIEW_ALL_ITEM = "VIEW_ALL_ITEM";

        /// <summary>
        /// Built once per selector and returned on every match, so all cells of one kind share a
        /// template.
        /// </summary>
        private readonly Xamarin.Forms.DataTemplate filterTemplate = new Xamarin.Forms.DataTemplate(typeof(BCFilterSmallView));
        private readonly Xamarin.Forms.DataTemplate viewAllTemplate = new Xamarin.Forms.DataTemplate(typeof(BCViewAllSmallView));
        private readonly Xamarin.Forms.DataTemplate defaultTemplate = new Xamarin.Forms.DataTemplate(typeof(BCCategorySmallView));

        protected override Xamarin.Forms.DataTemplate OnSelectTemplate(object item, BindableObject container) {
            var forYouItem = item as CategoryItem;

            if (forYouItem.Title == FILTER_ITEM) {
                // Hides the filter cell's text; set on the shared template, so it applies to each
                // view created from it.
                filterTemplate.SetValue(BCFilterSmallView.ShowTextProperty, false);
                return filterTemplate;
            }

            if (forYouItem.Title == VIEW_ALL_ITEM) {
                return viewAllTemplate;
            }

            // Any other title, such as a normal category name, gets the category cell.
            return defaultTemplate;
        }

    }
}
