/*
 * Builds the item template for the "when" subcategory list, where each item becomes a
 * multi-selection SubCategoryDataTemplate. Some bindings read the item itself; others use the page
 * as source so that all items share values from the page's view model. GetResourceConverter
 * supplies the placeholder converter from page or application resources.
 */
using FFImageLoading.Svg.Forms;
using Brarovo.Solrivik.BoostTheChange.ContentViews.DataTemplate;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCCreateObservationPage : BCCreateObservationPageXaml
    {
        private DataTemplate CreateWhenSubCategoryTemplate()
        {
            // The factory runs for each realized item, so every view gets its own bindings and its
            // own translated placeholder text.
            return new DataTemplate(() =>
            {
                var subCategory = new SubCategoryDataTemplate();
                subCategory.SetValue(SubCategoryDataTemplate.MultiSelectionProperty, true);
                subCategory.SetBinding(SubCategoryDataTemplate.IsOtherProperty, new Binding("ISOthers"));
                // With source set to this, the path resolves against the page's BindingContext,
                // not the list item.
                subCategory.SetBinding(SubCategoryDataTemplate.ParentNameProperty,
                    new Binding("BindingContext.WhenCategoryPageItem.ParentName", source: this));
                // TwoWay writes the user's selection back into the item's Selected property.
                subCategory.SetBinding(SubCategoryDataTemplate.SelectedProperty,
                    new Binding("Selected", BindingMode.TwoWay));

                var placeholderText = ((IMarkupExtension)new TranslateExtension { Text = "bc_new_category_placeholder_when" }).ProvideValue(null);
                // Path "." hands the whole item to the converter, and the translated text arrives
                // as the converter parameter.
                subCategory.SetBinding(SubCategoryDataTemplate.PlaceholderProperty,
                    new Binding(".", converter: GetResourceConverter("UpperCaseConverter"), converterParameter: placeholderText));

                subCategory.SetBinding(SubCategoryDataTemplate.SubCategoryNameProperty, new Binding("Name"));
                subCategory.SetBinding(SubCategoryDataTemplate.SubCategoryColorProperty,
                    new Binding("BindingContext.SelectedCategory.Color", source: this));
                subCategory.SetBinding(SubCategoryDataTemplate.SubcategoryListProperty,
                    new Binding("BindingContext.WhenCategoryPageItem", source: this));
                return subCategory;
            });
        }

        private IValueConverter GetResourceConverter(string key)
        {
            object value;
            // Page resources win over application resources; a value that is not an
            // IValueConverter yields null here without falling back.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            // Null is returned when neither dictionary has the key.
            return null;
        }
    }
}
