using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Authenticates and refreshes OpenID credentials.
    /// </summary>
    public interface IOpenIdService
    {
        Task<CredentialsOpenId> Authenticate();

        Task<CredentialsOpenId> AuthenticateRefreshToken();

        // 200828 INETX-19676 Nuevo procedimiento por el que se actualizará solo cuando el access token a expirado
        void SaveCredentialsOpenId(CredentialsOpenId credentialsOpenId);
        /// <summary>
        /// Refreshes only after the access token has expired, as HasExpiredAccessToken reports.
        /// </summary>
        Task UpdateAuthenticateRefreshToken();
        bool HasExpiredAccessToken();
    }
}
