
/*
 * A page type whose generic base sets its view model; its constructor adds nothing.
 */
namespace Brarovo.Solrivik.InStories.Pages
{
    public class ISPublishChoosePhotoPageXaml : ModelBoundContentPage<ViewModels.ISPublishChoosePhotoViewModel>
    {
        public ISPublishChoosePhotoPageXaml()
        {
        }
    }
}
