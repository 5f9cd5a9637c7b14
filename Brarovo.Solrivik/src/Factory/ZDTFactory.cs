using System.Threading.Tasks;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Factory
{
    public static class ZDTFactory
    {
        /// <summary>
        /// The detail of a post with its comments; the post is loaded first, so its counters and
        /// title are there when a comment is sent.
        /// </summary>
        public static async Task<Page> CreatePostDetailPageAsync(string postId, string title)
        {
            var post = await DependencyService.Get<IZDTService>().GetPostAsync(new ZDTPostRequest(postId));
            var viewModel = post != null
                ? new ZDTPostDetailViewModel(new ZDTPostItem(post))
                : new ZDTPostDetailViewModel(postId);
            viewModel.Title = title;

            return new ZDTPostDetailPage { BindingContext = viewModel };
        }
    }
}
