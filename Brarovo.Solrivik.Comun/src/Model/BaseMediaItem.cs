namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// Base of the items that show a media file; MediaTypeEnum says what kind of file.
    /// </summary>
    public class BaseMediaItem : ObservableObject
    {
        public enum MediaTypeEnum
        {
            Image,
            Video,
            Gif
        }
    }
}
