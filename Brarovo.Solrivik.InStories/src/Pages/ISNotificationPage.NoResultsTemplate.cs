/*
 * Builds a list template with a single centered label whose font, size and color come from
 * resource keys and whose text comes from the translation extension.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.ContentViews;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISNotificationPage : ISNotificationPageXaml
    {
        private static DataTemplate CreateNoResultsTemplate()
        {
            // The method is the template's factory, so each use builds a fresh cell and label
            // rather than sharing one.
            return new DataTemplate(CreateNoResultsCell);
        }

        private static object CreateNoResultsCell()
        {
            var label = new InetLabel
            {
                Padding = new Thickness(0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(label, 2);
            // Dynamic resources follow later changes to these keys in scope.
            label.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
            label.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
            label.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            // Text is resolved once, when the cell is created.
            label.Text = (string)new TranslateExtension { Text = "inet_search_noResults" }.ProvideValue(null);

            return new ViewCell { View = label };
        }
    }
}
