using Brarovo.Solrivik.InStories.Base;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
	public partial class ISPublishCommentPhotoPage : ISPublishCommentPhotoPageXaml
    {
    }
}
