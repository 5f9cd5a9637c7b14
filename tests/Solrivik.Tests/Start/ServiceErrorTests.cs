using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service;
using Xamarin.Forms;
using Xunit;

namespace Solrivik.Tests.Start
{
    // How the app's services take the server's HTTP errors (BaseService.CheckResponse and the decorator around it),
    // through real service calls against the server.
    public class ServiceErrorTests
    {
        static ServiceConfiguration Unhandled => new ServiceConfiguration
        {
            AvoidExceptionHandling = true,
            AvoidPopupException = true,
            RetryModal = false,
            RetryToast = false
        };

        [Fact]
        public void A_failed_answer_reaches_the_caller_as_a_GenericException()
        {
            using var session = PhoneSession.Start(seed: store => store.SetDocument("appStatus", null));

            var error = Assert.Throws<GenericException>(() =>
                session.OnPhone(() => DependencyService.Get<IAppStatusService>().GetAppStatusAsync(Unhandled)));

            Assert.Equal(TextResources.popup_description_error_backend_connection, error.ResponseData.Message);
        }

        // A 401 is an AuthenticationException: with an expired OpenID session the app renews its tokens and repeats
        // the call once; when the renewal fails the call gives nothing.
        [Fact]
        public void A_401_renews_an_expired_session_and_repeats_the_call()
        {
            using var session = PhoneSession.Start();
            CredentialsService.AccessToken = "expired";
            CredentialsService.ExpiresInToken = "0";
            CredentialsService.RefreshToken = session.Server.Tokens.Issue("demo", "refresh");

            var user = session.OnPhone(() => DependencyService.Get<IGecoUserService>().GetOwnGecoUserAsync());

            Assert.Equal("demo", user.UserName);
            Assert.NotEqual("expired", CredentialsService.AccessToken);

            CredentialsService.AccessToken = "expired";
            CredentialsService.ExpiresInToken = "0";
            CredentialsService.RefreshToken = "unknown";

            Assert.Null(session.OnPhone(() => DependencyService.Get<IGecoUserService>().GetOwnGecoUserAsync()));
        }
    }
}
