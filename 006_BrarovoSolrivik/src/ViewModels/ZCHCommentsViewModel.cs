using System;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// The comments of a challenge of the challenge home, each with its first answers.
    /// </summary>
    public class ZCHCommentsViewModel : BaseViewModel
    {
        private readonly IZCHService zchService = DependencyService.Get<IZCHService>();

        public string LogoNavigationBar { get; }

        public ZCHChallengeItem Challenge { get; }

        public CommentsObservableCollection Comments { get; } = new CommentsObservableCollection();

        public ZCHCommentsViewModel(ZCHChallengeItem challenge) : base(null)
        {
            Challenge = challenge;
            LogoNavigationBar = RouterUtils.GetGraphQLUrlImage(ConfigurationFacade.Configuration.ZCH["imageNavigationBar"].ToString());
            LoadCommentsAsync().ConfigureAwait(false);
        }

        private async Task LoadCommentsAsync()
        {
            try
            {
                var comments = await zchService.GetCommentsAsync(new ZCHCommentRequest(Challenge.IdChallenge));
                var currentUser = Facades.Get<IInetGecoUserService>().OwnUser;
                Comments.AddRange((comments ?? Enumerable.Empty<Service.Model.ArticleComment>()).Select(c => new ZCHCommentItem(c, currentUser)).ToList<IParentCommentRow>());
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
    }
}
