/*
 * Holds the named views of the Journal article detail page and the view builders its templates
 * use. The view model's InitializeAsync is awaited before the comment box is shown or hidden, so
 * that decision sees the loaded article. Section text and podcast rows take their colour from the
 * header's binding context rather than from their own item, so all of them follow the single
 * ForegroundColor value.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.ViewModels;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The named views of JournalArticleDetailPage (built in code by InitializeComponent), its
    /// start (article, then comments; the comment box shows when the article allows comments)
    /// and the views of a section, a podcasts section and a tag.
    /// </summary>
    public partial class JournalArticleDetailPage
    {
        private JournalArticleDetailPage thisJournalArticleDetailPage;
        private InetNavigationBar NavigationBar;
        private CachedImage ImageHeader;
        private HtmlLabelContent HtmlContent;
        private Grid Header;
        private StackLayout SectionsLayout;
        private ArticleDetailFlowListView ArticleFlowListView;
        private ExpandableEditor ExpandableEditor;
        private Grid TextCommentGrid;
        private Grid MainGrid;

        public JournalArticleDetailPage()
        {
            InitializeComponent();
        }

        protected override async void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            await BindingContext.InitializeAsync();

            // A missing article, or a null AllowsComments, compares unequal to true and hides the
            // box.
            TextCommentGrid.IsVisible = BindingContext.JournalArticleItem?.AllowsComments == true;
        }

        /// <summary>
        /// A section: subtitle, image and text.
        /// </summary>
        private object CreateSectionView()
        {
            // The padding is 20 on the left and right and zero at the top and bottom, and children
            // are spaced 15 apart.
            var section = new StackLayout { Spacing = 15, Padding = new Thickness(20, 0) };

            var subtitle = new InetLabelBold { FontSize = 18 };
            // Bindings without a source, such as Subtitle, read the section item that the layout
            // is bound to.
            subtitle.SetBinding(Label.TextProperty, "Subtitle");
            subtitle.SetBinding(Label.TextColorProperty, new Binding("BindingContext.ForegroundColor", source: Header));
            section.Children.Add(subtitle);

            var image = new CachedImage { Aspect = Aspect.AspectFill, HeightRequest = 220 };
            image.SetBinding(CachedImage.SourceProperty, "ImageMediaItem.ImageUrl");
            image.SetBinding(VisualElement.IsVisibleProperty, new Binding("ImageMediaItem", converter: new Comun.Converter.NullOrEmptyBooleanConverter(), converterParameter: "true"));
            section.Children.Add(image);

            var text = new HtmlLabelContent { FontSize = 16 };
            text.SetBinding(Label.TextProperty, "Text");
            text.SetBinding(HtmlLabelContent.ColorProperty, new Binding("BindingContext.ForegroundColor", source: Header));
            section.Children.Add(text);

            return section;
        }

        /// <summary>
        /// A podcasts section: its title, then one row a podcast.
        /// </summary>
        private object CreatePodcastSectionView()
        {
            var podcastSection = new StackLayout { Spacing = 10, Padding = new Thickness(20, 0) };

            var title = new InetLabelBold { FontSize = 18 };
            title.SetBinding(Label.TextProperty, "Title");
            title.SetBinding(Label.TextColorProperty, new Binding("BindingContext.ForegroundColor", source: Header));
            podcastSection.Children.Add(title);

            var podcasts = new StackLayout { Spacing = 5 };
            // Bound to the section's Podcasts; the template below builds one label for each item.
            podcasts.SetBinding(BindableLayout.ItemsSourceProperty, "Podcasts");
            BindableLayout.SetItemTemplate(podcasts, new DataTemplate(() =>
            {
                var podcast = new InetLabel { FontSize = 16 };
                podcast.SetBinding(Label.TextProperty, "Title");
                podcast.SetBinding(Label.TextColorProperty, new Binding("BindingContext.ForegroundColor", source: Header));

                var tapGestureRecognizer = new TapGestureRecognizer();
                // The command lives on the page's view model and is reached through
                // thisJournalArticleDetailPage, because a row's own binding context is the
                // podcast.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PodcastTappedCommand", source: thisJournalArticleDetailPage));
                // The path "." passes the tapped podcast itself as the command parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                podcast.GestureRecognizers.Add(tapGestureRecognizer);

                return podcast;
            }));
            podcastSection.Children.Add(podcasts);

            return podcastSection;
        }

        /// <summary>
        /// A tag: the tag's badge (LoadDataTemplate).
        /// </summary>
        private object CreateTagView()
        {
            // Each call creates new content from the DataTemplate that LoadDataTemplate returns.
            return LoadDataTemplate().CreateContent();
        }
    }
}
