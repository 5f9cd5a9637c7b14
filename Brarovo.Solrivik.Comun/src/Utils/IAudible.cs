/*
 * Exposes three read-only strings: a URL, a title and a subtitle.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public interface IAudible
    {
        string Url { get; }
        string Title { get; }
        string Subtitle { get; }
    }
}
