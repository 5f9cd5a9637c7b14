/*
 * Holds a page URL and title for analytics; a null title is stored as an empty string, and a URL
 * counts as valid only when it is not null or empty.
 */
namespace Brarovo.Solrivik.Comun.Services
{
    public class PageTrack
    {
        public string Url { get; set; }
        public string Title { get; private set; }

        public PageTrack(string url, string title)
        {
            Url = url;
            Title = title ?? string.Empty;
        }

        public bool ContainsValidUrl()
        {
            return !string.IsNullOrEmpty(Url);
        }
    }
}
