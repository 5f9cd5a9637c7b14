/*
 * Four steps numbered 0 to 3, from credentials to refresh token.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public enum StepOpenAM
    {
        AuthCredentials = 0,
        AuthorizationCode = 1,
        Tokens = 2,
        RefreshToken = 3
    }
}
