namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Row templates of the detail page that are built in code: gallery photos (with zoom),
    /// mention and hashtag suggestions.
    /// </summary>
    public partial class ISFeedDetailPage : ISFeedDetailPageXaml
    {
        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            CarouselGalleryView.ItemTemplate = new Xamarin.Forms.DataTemplate(LoadDataTemplate);
            MentionsListView.FlowColumnTemplate = CreateUserTemplate();
            TagsListView.FlowColumnTemplate = new Xamarin.Forms.DataTemplate(new HashtagTemplate().LoadDataTemplate);
        }
    }
}
