/*
 * Internal list of body content types: none, JSON, URL-form-encoded or multipart.
 */
namespace Brarovo.Solrivik.Comun.Services
{
    internal enum ContentType
    {
        None,
        ApplicationJson,
        ApplicationUrlFormEncoded,
        ApplicationMultipart
    }
}
