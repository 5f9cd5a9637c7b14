/*
 * Identifies which InStories page the page service's OpenInStoriesAsync opens.
 */
namespace Brarovo.Solrivik.Comun.Enums
{
    public enum InStoriesPageType
    {
        FEED,         
        SEARCH,
        NOTIFICATIONS,
        PROFILE,
        DETAIL_FEED,
        FILTER_PHOTO
    }
}
