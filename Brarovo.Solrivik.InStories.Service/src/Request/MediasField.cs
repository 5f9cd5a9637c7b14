/*
 * Field input that lists several media items, one MediaInfo each, as the gallery requests use it.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class MediasField : Field
    {
        public List<MediaInfo> MediaInfo { get; set; }
    }
}
