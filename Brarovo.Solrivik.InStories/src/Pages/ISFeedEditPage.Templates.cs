namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Row templates of the edit page that are built in code: hashtag suggestions and gallery
    /// photos.
    /// </summary>
    public partial class ISFeedEditPage : ISFeedEditPageXaml
    {
        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            TagsListView.FlowColumnTemplate = CreateHashtagTemplate();
            GalleryCarousel.ItemTemplate = CreateImageItemTemplate();
        }
    }
}
