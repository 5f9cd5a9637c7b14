namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Permission to read the phone's photos and media, asked before opening the gallery.
    /// </summary>
    public interface IReadMediaPermission : ICustomPermission
    {
    }
}
