namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// Answer of the OpenAM authentication step (IOAuthOpenAMService.GetAuthenticateCredentialsAsync).
    /// </summary>
    public class AuthCredentialsOpenAM
    {
    }
}
