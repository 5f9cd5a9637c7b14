/*
 * Names one media item by id inside a MediaField or MediasField input.
 */
namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class MediaInfo
    {
        public string Id { get; set; }
    }
}
