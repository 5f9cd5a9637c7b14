/*
 * Builds the item template for a sub-category list on this page. Each cell is a
 * SubCategoryDataTemplate that takes its own values from the bound list item, but takes its parent
 * name and colour from the binding context of thisCreateObservationPage, so every cell shares
 * those two values.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.Behaviors;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Extensions;
using Brarovo.Solrivik.Comun.Localization;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using View = Xamarin.Forms.View;
using Xamarin.Essentials;
using System.Net.Http;
using Newtonsoft.Json;
using System.Drawing;
using Image = Xamarin.Forms.Image;
using Brarovo.Solrivik.BoostTheChange.Service;
using Environment = System.Environment;
using SubCategoryDataTemplate = Brarovo.Solrivik.BoostTheChange.ContentViews.DataTemplate.SubCategoryDataTemplate;

namespace Brarovo.Solrivik.BoostTheChange.Pages{
    public partial class BCCreateObservationPage : BCCreateObservationPageXaml {

        /// <summary>
        /// The expression body runs on every read, so each access returns a new DataTemplate, and
        /// its lambda runs once for each cell created.
        /// </summary>
        private DataTemplate SubCategoryItemTemplate => new DataTemplate(() =>
        {
            var subCategoryTemplate = new SubCategoryDataTemplate();
            // Selection mode is a fixed value rather than a binding, so each cell is
            // single-select.
            subCategoryTemplate.SetValue(SubCategoryDataTemplate.MultiSelectionProperty, false);
            subCategoryTemplate.SetBinding(SubCategoryDataTemplate.IsOtherProperty, new Binding("ISOthers"));
            // With an explicit source, the path resolves against thisCreateObservationPage rather
            // than the list item.
            subCategoryTemplate.SetBinding(SubCategoryDataTemplate.ParentNameProperty,
                new Binding("BindingContext.SubCategoryPageItem.ParentName", source: thisCreateObservationPage));
            // The path "." hands the whole item to the converter, and the translated text is
            // resolved again for each cell and passed as the parameter.
            subCategoryTemplate.SetBinding(SubCategoryDataTemplate.PlaceholderProperty,
                new Binding(".",
                    converter: GetUpperCaseConverter(),
                    converterParameter: new TranslateExtension { Text = "bc_new_category_placeholder_subcategory" }.ProvideValue(null)));
            // TwoWay writes the cell's selection state back to the item's Selected property.
            subCategoryTemplate.SetBinding(SubCategoryDataTemplate.SelectedProperty, new Binding("Selected", BindingMode.TwoWay));
            subCategoryTemplate.SetBinding(SubCategoryDataTemplate.SubCategoryNameProperty, new Binding("Name"));
            // This uses the same shared source as ParentName, so every cell gets the colour of
            // SelectedCategory.
            subCategoryTemplate.SetBinding(SubCategoryDataTemplate.SubCategoryColorProperty,
                new Binding("BindingContext.SelectedCategory.Color", source: thisCreateObservationPage));
            return subCategoryTemplate;
        });

    }
}
