/*
 * Builds the item templates for the activity filter page's lists: an address row showing a bound
 * full address, a category checkbox whose tap runs a command with its own row item, and a language
 * checkbox bound only to checked state and name. Each template's factory runs per created row, so
 * plain paths resolve against that row's item.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSActivityFilterPage : WSActivityFilterPageXaml
    {
        private DataTemplate CreateAddressTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(5)
                };

                var label = new WeShareLabel();
                label.SetBinding(Label.TextProperty, "FullAddress");
                label.SetValue(Label.FontSizeProperty, 18d);

                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateCategoryTemplate()
        {
            return new DataTemplate(() =>
            {
                var checkBox = new WSCheckbox();
                checkBox.SetBinding(WSCheckbox.IsCheckedProperty, "IsChecked");
                checkBox.SetBinding(WSCheckbox.TextProperty, "Name");
                // The command path goes through BindingContext of an explicit source rather than
                // the row item, so category models need no command of their own; the "." parameter
                // below hands the whole item to it.
                checkBox.SetBinding(WSCheckbox.CheckBoxTapCommandProperty,
                    new Binding("BindingContext.OnSelectCategoryCommand", source: thisWSActivityFilterPage));
                checkBox.SetBinding(WSCheckbox.CheckBoxTapCommandParameterProperty, ".");
                checkBox.SetValue(WSCheckbox.FontSizeProperty, 16d);
                return checkBox;
            });
        }

        private DataTemplate CreateLanguageTemplate()
        {
            return new DataTemplate(() =>
            {
                // Unlike category rows, language rows get no tap command, only vertical margin.
                var checkBox = new WSCheckbox
                {
                    Margin = new Thickness(0, 10, 0, 10)
                };
                checkBox.SetBinding(WSCheckbox.IsCheckedProperty, "IsChecked");
                checkBox.SetBinding(WSCheckbox.TextProperty, "Name");
                checkBox.SetValue(WSCheckbox.FontSizeProperty, 16d);
                return checkBox;
            });
        }
    }

    /// <summary>
    /// Empty subclass that fixes the model type to WSActivityFilterViewModel; the partial page
    /// above inherits through it.
    /// </summary>
    public class WSActivityFilterPageXaml : ModelBoundContentPage<WSActivityFilterViewModel>
    {

    }
}
