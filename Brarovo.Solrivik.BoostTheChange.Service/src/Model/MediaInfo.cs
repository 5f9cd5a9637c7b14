/*
 * Holds only the id of a media item referenced by MediaField.
 */
namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class MediaInfo
    {
        public string Id { get; set; }
    }
}
