/*
 * Turns one group of content fields into a home card: each text is the first value of the first
 * field with its path, and the image is the first media of the "image" field. A null group leaves
 * all texts null.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A card of the JoinLife home (the pill and the articles): picture, texts, the text of its
    /// button and the content it opens.
    /// </summary>
    public class JoinLifeHomeCardItem : ObservableObject
    {
        private const string TITLE_PATH = "title";
        private const string SUBTITLE_PATH = "subtitle";
        private const string BUTTON_PATH = "button";
        private const string CONTENT_ID_PATH = "contentId";
        private const string IMAGE_PATH = "image";

        public string Title { get; }
        public string Subtitle { get; }
        public string Button { get; }
        public string ContentId { get; }
        public JoinLifeMediaItem MediaItem { get; }

        public JoinLifeHomeCardItem(IEnumerable<ContentField> fields)
        {
            Title = fields?.FirstOrDefault(f => f?.Path == TITLE_PATH)?.Value?.FirstOrDefault();
            Subtitle = fields?.FirstOrDefault(f => f?.Path == SUBTITLE_PATH)?.Value?.FirstOrDefault();
            Button = fields?.FirstOrDefault(f => f?.Path == BUTTON_PATH)?.Value?.FirstOrDefault();
            ContentId = fields?.FirstOrDefault(f => f?.Path == CONTENT_ID_PATH)?.Value?.FirstOrDefault();
            // The media item is built even when there is no image field, so MediaItem is never
            // null; a missing url is handed on as null to the media item's constructor.
            MediaItem = new JoinLifeMediaItem(fields?.FirstOrDefault(f => f?.Path == IMAGE_PATH)?.Media?.FirstOrDefault()?.Url);
        }
    }
}
