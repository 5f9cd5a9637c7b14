using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Factory
{
    public static class ChangemakerFactory
    {
        /// <summary>
        /// The landing of a challenge route ("/changemaker/challenge3/{contentId}"): the challenge
        /// content is loaded first; challenge three has its own landing with sub-pages and videos,
        /// the others the plain landing with the form. Null without a content id.
        /// </summary>
        public static async Task<Page> CreateChallengePageAsync(string route, string title)
        {
            var segments = route.Split('?', '&')[0].Trim('/').Split('/');
            if (segments.Length < 3 || string.IsNullOrEmpty(segments[2]))
            {
                return null;
            }

            var content = await DependencyService.Get<IChangemakerService>().GetChallengeOneAsync(new ChangemakerChallengeRequest(segments[2]));
            var challengeItem = new ChangemakerChallengeItem(content);

            if (("/" + segments[0] + "/" + segments[1]).Equals(Constants.CHANGEMAKER_CHALLENGE_THREE_HOME_ROUTE, StringComparison.OrdinalIgnoreCase))
            {
                return new ChallengeThreeLandingPage { BindingContext = new ChallengeThreeLandingViewModel(challengeItem) { Title = title } };
            }

            return new ChallengeTwoLandingPage { BindingContext = new ChallengeTwoLandingViewModel(challengeItem) { Title = title } };
        }
    }
}
