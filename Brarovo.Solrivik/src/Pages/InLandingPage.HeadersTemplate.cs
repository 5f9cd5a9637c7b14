namespace Brarovo.Solrivik.Pages
{
    using System;
    using System.CodeDom.Compiler;
    using Brarovo.Solrivik.Comun.Controls;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class InLandingPage : InLandingPageXaml {
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private InLandingPageXaml thisInLandingPage;
        
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Brarovo.Solrivik.ContentViews.InetNavigationBar NavigationBar;
        
        private void __InitComponentRuntime() {
            this.LoadFromXaml(typeof(InLandingPage));
            thisInLandingPage = this.FindByName<InLandingPageXaml>("thisInLandingPage");
            NavigationBar = this.FindByName<Brarovo.Solrivik.ContentViews.InetNavigationBar>("NavigationBar");
        }

        private sealed partial class HeadersTemplate
        {
            internal object[] parentValues;
            internal InLandingPage root;

            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Margin = new Thickness(0, 0, 0, 20),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                    }
                };

                var headerText = new HtmlLabelContent
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                };
                Grid.SetRow(headerText, 0);
                headerText.SetBinding(Label.TextProperty, new Binding("Text"));
                headerText.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasHeaderText"));
                headerText.Style = FindStyle("LightContentStyleInet");
                headerText.Triggers.Add(CreateMarginTrigger(typeof(HtmlLabelContent), "HasHeaderVideos"));
                grid.Children.Add(headerText);

                var videos = new BindableStackLayout();
                Grid.SetRow(videos, 1);
                videos.SetBinding(BindableStackLayout.ItemsSourceProperty, new Binding("Videos"));
                videos.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasHeaderVideos"));
                var videosTemplateLoader = new VideoItemTemplate { root = root };
                var videosTemplate = new DataTemplate(videosTemplateLoader.LoadDataTemplate);
                videosTemplateLoader.parentValues = WithParents(videosTemplate, videos, grid);
                videos.SetValue(BindableStackLayout.ItemTemplateProperty, videosTemplate);
                videos.Triggers.Add(CreateMarginTrigger(typeof(BindableStackLayout), "HasHeaderImages"));
                grid.Children.Add(videos);

                var images = new BindableStackLayout();
                Grid.SetRow(images, 2);
                images.SetBinding(BindableStackLayout.ItemsSourceProperty, new Binding("Images"));
                images.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasHeaderImages"));
                var imagesTemplateLoader = new HeaderImageTemplateLoader { root = root };
                var imagesTemplate = new DataTemplate(imagesTemplateLoader.LoadDataTemplate);
                imagesTemplateLoader.parentValues = WithParents(imagesTemplate, images, grid);
                images.SetValue(BindableStackLayout.ItemTemplateProperty, imagesTemplate);
                images.Triggers.Add(CreateMarginTrigger(typeof(BindableStackLayout), "HasHeaderLinks"));
                grid.Children.Add(images);

                var links = new BindableStackLayout();
                Grid.SetRow(links, 3);
                links.SetBinding(BindableStackLayout.ItemsSourceProperty, new Binding("Links"));
                links.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasHeaderLinks"));
                var linksTemplateLoader = new HeaderLinkTemplateLoader { root = root };
                var linksTemplate = new DataTemplate(linksTemplateLoader.LoadDataTemplate);
                linksTemplateLoader.parentValues = WithParents(linksTemplate, links, grid);
                links.SetValue(BindableStackLayout.ItemTemplateProperty, linksTemplate);
                grid.Children.Add(links);

                return grid;
            }

            private static MultiTrigger CreateMarginTrigger(Type targetType, string conditionPath)
            {
                return new MultiTrigger(targetType)
                {
                    Conditions =
                    {
                        new BindingCondition
                        {
                            Binding = new Binding(conditionPath),
                            Value = "true",
                        },
                    },
                    Setters =
                    {
                        new Setter
                        {
                            Property = View.MarginProperty,
                            Value = new Thickness(0, 0, 0, 25),
                        },
                    }
                };
            }

            private object[] WithParents(params object[] values)
            {
                var result = new object[values.Length + parentValues.Length];
                Array.Copy(values, 0, result, 0, values.Length);
                Array.Copy(parentValues, 0, result, values.Length, parentValues.Length);
                return result;
            }

            private Style FindStyle(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        return (Style)value;
                    }
                }
                return (Style)Application.Current.Resources[key];
            }

            internal sealed partial class VideoItemTemplate
            {
                internal object[] parentValues;
                internal InLandingPage root;
            }
        }

    }
}
