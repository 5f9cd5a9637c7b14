/*
 * Builds the item template for the "where" subcategory list. Each item view allows multi-selection
 * and binds its selection, name and "other" flag to its own item. It binds parent name, category
 * color and the whole subcategory list to the page's BindingContext. FindResource supplies the
 * converter for the placeholder.
 */
using Brarovo.Solrivik.BoostTheChange.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.BoostTheChange.ContentViews.DataTemplate;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.BoostTheChange.Pages {
    public partial class BCCreateObservationPage : BCCreateObservationPageXaml {

        private DataTemplate CreateWhereSubCategoryTemplate() {
            // The factory runs for each item view the list creates, so every row gets its own
            // control and bindings.
            return new DataTemplate(() => {
                var subCategory = new SubCategoryDataTemplate();
                subCategory.SetValue(SubCategoryDataTemplate.MultiSelectionProperty, true);
                subCategory.SetBinding(SubCategoryDataTemplate.IsOtherProperty, new Binding("ISOthers"));
                // TwoWay lets a tap in the row write back to the item's Selected.
                subCategory.SetBinding(SubCategoryDataTemplate.SelectedProperty, new Binding("Selected", BindingMode.TwoWay));
                subCategory.SetBinding(SubCategoryDataTemplate.SubCategoryNameProperty, new Binding("Name"));
                // Using source: this resolves the path from the page, not from the row's item.
                subCategory.SetBinding(SubCategoryDataTemplate.ParentNameProperty,
                    new Binding("BindingContext.WhereCategoryPageItem.ParentName", source: this));

                var placeholder = new TranslateExtension { Text = "bc_new_category_placeholder_where" };
                // The row's item itself is the bound value. The translated placeholder text,
                // resolved once per row by ProvideValue, goes in as the converter parameter.
                subCategory.SetBinding(SubCategoryDataTemplate.PlaceholderProperty,
                    new Binding(".",
                        converter: FindResource("UpperCaseConverter") as IValueConverter,
                        converterParameter: ((IMarkupExtension)placeholder).ProvideValue(null)));

                subCategory.SetBinding(SubCategoryDataTemplate.SubCategoryColorProperty,
                    new Binding("BindingContext.SelectedCategory.Color", source: this));
                subCategory.SetBinding(SubCategoryDataTemplate.SubcategoryListProperty,
                    new Binding("BindingContext.WhereCategoryPageItem", source: this));
                return subCategory;
            });
        }

        /// <summary>
        /// Page resources take precedence over application resources. If neither has the key, this
        /// returns null, which leaves the binding without a converter.
        /// </summary>
        private object FindResource(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value)) {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            return null;
        }
    }
}
