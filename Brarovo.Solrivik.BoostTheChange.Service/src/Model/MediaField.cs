/*
 * A Field that also points to a media item through MediaInfo.
 */
namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class MediaField : Field
    {
        public MediaInfo MediaInfo { get; set; }
    }
}
