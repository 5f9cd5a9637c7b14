namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// Tokens answered by the OpenAM OAuth service (IOAuthOpenAMService).
    /// </summary>
    public class CredentialsOpenAM
    {
    }
}
