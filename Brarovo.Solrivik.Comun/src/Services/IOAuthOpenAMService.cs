/*
 * Asynchronous contract for getting, refreshing, saving and checking OpenAM OAuth credentials; the
 * credential getters return nullable results, SaveCredentialsOpenAM takes a refresh flag, and two
 * methods accept an avoidException flag.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Services
{
  public interface IOAuthOpenAMService
  {
    Task<AuthCredentialsOpenAM?> GetAuthenticateCredentialsAsync();
    Task GetAuthorizationCodeAsync();
    Task<CredentialsOpenAM?> GetAuthenticateTokensAsync();
    Task<CredentialsOpenAM?> GetAuthenticateRefreshTokenAsync();
    void SaveCredentialsOpenAM(CredentialsOpenAM credentialsOpenAM, bool refresh = false);
    Task AuthenticateAndSaveAsync(bool avoidException = false);
    Task UpdateAuthenticateRefreshTokenAsync();
    bool HasExpiredIdToken();
    Task CheckOAuthAuthenticateAsync(bool avoidException = false);
  }
}
