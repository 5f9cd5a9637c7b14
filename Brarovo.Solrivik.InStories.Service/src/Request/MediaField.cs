/*
 * Field input that points to a single media item through one MediaInfo.
 */
namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class MediaField : Field
    {
        public MediaInfo MediaInfo { get; set; }
    }
}
