/*
 * Field subtype whose payload is a list of MediaInfo entries.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class MediasField : Field
    {
        public List<MediaInfo> MediaInfo { get; set; }
    }
}
