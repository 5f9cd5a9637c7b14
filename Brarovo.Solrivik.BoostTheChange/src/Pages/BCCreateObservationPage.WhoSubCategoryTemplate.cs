/*
 * Builds the item template for the "who" sub-category list. Each row view binds its name,
 * other-flag and two-way selection to its own list item, while the parent name, colour and
 * sub-category list come from the page's binding context and are shared by all rows. The
 * placeholder text is translated and passed to an upper-case converter found by resource key.
 */
using Brarovo.Solrivik.BoostTheChange.ContentViews.DataTemplate;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCCreateObservationPage : BCCreateObservationPageXaml
    {
        private DataTemplate CreateSubCategoryTemplate()
        {
            return new DataTemplate(() =>
            {
                var subCategory = new SubCategoryDataTemplate();

                subCategory.SetValue(SubCategoryDataTemplate.MultiSelectionProperty, true);
                subCategory.SetBinding(SubCategoryDataTemplate.IsOtherProperty, new Binding("ISOthers"));
                // source: this starts the path at the page rather than at the row item, so these
                // values follow the page's view model.
                subCategory.SetBinding(SubCategoryDataTemplate.ParentNameProperty,
                    new Binding("BindingContext.WhoCategoryPageItem.ParentName", source: this));
                subCategory.SetBinding(SubCategoryDataTemplate.SubCategoryNameProperty, new Binding("Name"));
                subCategory.SetBinding(SubCategoryDataTemplate.SelectedProperty, new Binding("Selected", BindingMode.TwoWay));

                object placeholder = ((IMarkupExtension)new TranslateExtension { Text = "bc_new_category_placeholder_who" }).ProvideValue(null);
                // The "." path binds the row item itself; the translated text reaches the
                // converter only as its parameter.
                subCategory.SetBinding(SubCategoryDataTemplate.PlaceholderProperty,
                    new Binding(".", converter: GetUpperCaseConverter(), converterParameter: placeholder));

                subCategory.SetBinding(SubCategoryDataTemplate.SubCategoryColorProperty,
                    new Binding("BindingContext.SelectedCategory.Color", source: this));
                subCategory.SetBinding(SubCategoryDataTemplate.SubcategoryListProperty,
                    new Binding("BindingContext.WhoCategoryPageItem", source: this));

                return subCategory;
            });
        }

        private IValueConverter GetUpperCaseConverter()
        {
            object converter;
            if (!Resources.TryGetValue("UpperCaseConverter", out converter))
            {
                // Falls back to application resources; a missing resource, no application, or a
                // value that is not a converter all yield null.
                Application.Current?.Resources?.TryGetValue("UpperCaseConverter", out converter);
            }
            return converter as IValueConverter;
        }
    }

    public class BCCreateObservationPageXaml : ModelBoundContentPage<BCCreateObservationViewModel>
    {

    }
}
