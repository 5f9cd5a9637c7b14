namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// Error body of the BoostTheChange REST services.
    /// </summary>
    public class ResponseBoostTheChangeError : ResponseError
    {
    }
}
