using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
	public partial class ISPublishCommentPhotoPage : ISPublishCommentPhotoPageXaml
    {
    }
}
