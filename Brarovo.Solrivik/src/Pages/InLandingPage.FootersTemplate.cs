/*
 * Builds the landing page's footer view in code: a grid with four stacked rows for HTML footer
 * text, videos, images and links, each bound by name to the item's binding context. Each list row
 * gets its item template from a nested loader object that receives the page root and a chain of
 * parent objects, which FindStaticStyle walks nearest-first to resolve named styles before falling
 * back to the application resources. Rows hide themselves through their Has* flags, and each row
 * gains a bottom margin only when the row below it has content.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Controls;

using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class InLandingPage : InLandingPageXaml
    {
        private sealed partial class FootersTemplate
        {
            internal object LoadDataTemplate()
            {
                // Row spacing stays 0 so hidden rows leave no gaps; the only spacing between
                // sections comes from the margin triggers.
                var grid = new Grid { RowSpacing = 0 };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var footerText = new HtmlLabelContent
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(footerText, 0);
                footerText.SetBinding(Label.TextProperty, "Text");
                // The style is looked up in footerText, then grid, then the inherited parent
                // chain, and finally the application resources.
                footerText.Style = FindStaticStyle("LightContentStyleInet", footerText, grid);
                footerText.SetBinding(VisualElement.IsVisibleProperty, "HasFooterText");
                // The text gets its 25-unit bottom margin only when videos follow it, so there is
                // no trailing gap when it is the last visible section.
                footerText.Triggers.Add(CreateBottomMarginTrigger(typeof(HtmlLabelContent), "HasFooterVideos"));
                grid.Children.Add(footerText);

                var videos = new BindableStackLayout();
                Grid.SetRow(videos, 1);
                videos.SetBinding(BindableStackLayout.ItemsSourceProperty, "Videos");
                videos.SetBinding(VisualElement.IsVisibleProperty, "HasFooterVideos");
                var videoLoader = new VideoTemplateLoader { root = root };
                var videoTemplate = new DataTemplate(videoLoader.LoadDataTemplate);
                // The chain becomes [videoTemplate, videos, grid, ...this template's parents],
                // nearest first. This is set before the template is handed to the layout.
                videoLoader.parentValues = WithParents(videoTemplate, videos, grid);
                videos.SetValue(BindableStackLayout.ItemTemplateProperty, videoTemplate);
                videos.Triggers.Add(CreateBottomMarginTrigger(typeof(BindableStackLayout), "HasFooterImages"));
                grid.Children.Add(videos);

                var images = new BindableStackLayout();
                Grid.SetRow(images, 2);
                images.SetBinding(BindableStackLayout.ItemsSourceProperty, "Images");
                images.SetBinding(VisualElement.IsVisibleProperty, "HasFooterImages");
                var imageLoader = new ImageTemplateLoader { root = root };
                var imageTemplate = new DataTemplate(imageLoader.LoadDataTemplate);
                imageLoader.parentValues = WithParents(imageTemplate, images, grid);
                images.SetValue(BindableStackLayout.ItemTemplateProperty, imageTemplate);
                // The links row below gets no trigger because it is always last, so it never needs
                // a bottom margin.
                images.Triggers.Add(CreateBottomMarginTrigger(typeof(BindableStackLayout), "HasFooterLinks"));
                grid.Children.Add(images);

                var links = new BindableStackLayout();
                Grid.SetRow(links, 3);
                links.SetBinding(BindableStackLayout.ItemsSourceProperty, "Links");
                links.SetBinding(VisualElement.IsVisibleProperty, "HasFooterLinks");
                var linkLoader = new LinkTemplateLoader { root = root };
                var linkTemplate = new DataTemplate(linkLoader.LoadDataTemplate);
                linkLoader.parentValues = WithParents(linkTemplate, links, grid);
                links.SetValue(BindableStackLayout.ItemTemplateProperty, linkTemplate);
                grid.Children.Add(links);

                return grid;
            }

            /// <summary>
            /// New values go in front of the inherited parentValues, so a lookup over the result
            /// checks the closest ancestors first.
            /// </summary>
            private object[] WithParents(params object[] values)
            {
                return values.Concat(parentValues).ToArray();
            }

            private Style FindStaticStyle(string key, params object[] parents)
            {
                // OfType skips entries that are not VisualElements, such as DataTemplates in the
                // chain, and the first element whose Resources holds the key wins.
                foreach (var element in parents.Concat(parentValues).OfType<VisualElement>())
                {
                    if (element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return (Style)value;
                }
                // If the key is found nowhere in the chain, the application-wide dictionary
                // decides. The cast throws if the stored value is not a Style.
                return (Style)Application.Current.Resources[key];
            }

            private static MultiTrigger CreateBottomMarginTrigger(System.Type targetType, string conditionPath)
            {
                var trigger = new MultiTrigger(targetType);
                // The margin setter applies only while this binding condition on conditionPath
                // matches its value; otherwise the view keeps its default margin.
                trigger.Conditions.Add(new BindingCondition { Binding = new Binding(conditionPath), Value = "true" });
                trigger.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 25) });
                return trigger;
            }

            internal sealed partial class VideoTemplateLoader
            {
                /// <summary>
                /// This is filled through WithParents when the footer builds its video template,
                /// giving this loader the footer's ancestors for style lookups.
                /// </summary>
                internal object[] parentValues;
                /// <summary>
                /// This is copied from the footer template's own root when the loader is created.
                /// </summary>
                internal InLandingPage root;
            }
        }
    }
}
