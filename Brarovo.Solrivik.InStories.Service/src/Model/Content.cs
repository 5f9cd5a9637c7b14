/*
 * Wraps the title and typed fields of a post's version and picks out what a view needs from them.
 * Newtonsoft.Json builds ContentFields through JsonPropertyToTypeConverter keyed on "__typename",
 * so each entry comes in as a ContentFieldMedia or a ContentFieldText. Each of the four Get
 * methods first calls a private Contains check, then repeats the same search and casts the result.
 * The checks guard against a null field list, a missing field, and a null or empty media or value
 * list. Image and gallery lookups match a media field by its Path, while video and comment lookups
 * take the first field of their kind.
 */
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.InStories.Service.Model
{
    public class Content
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("contentFields")]
        [JsonConverter(typeof(JsonPropertyToTypeConverter), "__typename", new Type[] { typeof(ContentFieldMedia), typeof(ContentFieldText) })]
        public IEnumerable<ContentField> ContentFields { get; set; }

        /// <summary>
        /// Returns the first Image in the field whose Path is "media", or null when ContainsImage
        /// is false; the Image filter means the cast cannot fail.
        /// </summary>
        public Image GetImage()
        {
            if (ContainsImage())
            {
                var contentFieldMedia = (ContentFieldMedia)ContentFields.FirstOrDefault(c => c is ContentFieldMedia && c.Path.Equals("media"));
                var mediaImage = contentFieldMedia.Medias.FirstOrDefault(m => m is Image);

                return (Image)mediaImage;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a new list of the non-video items in the "gallery" field. It returns null when
        /// that field is absent or has no Image. Example: a gallery of Image, Video, Image gives a
        /// two-item list.
        /// </summary>
        public List<Image> GetGallery()
        {
            if (ContainsGallery())
            {
                var contentFieldMedia = (ContentFieldMedia)ContentFields.FirstOrDefault(c => c is ContentFieldMedia && c.Path.Equals("gallery"));
                var medias = contentFieldMedia.Medias;
                if (medias != null)
                {
                    var list = new List<Image>();
                    foreach (var media in medias)
                    {
                        // Among the shown Media subclasses, only Image has IsVideo false, so the
                        // cast below matches what passes this test.
                        if(!media.IsVideo)
                        {
                            list.Add((Image)media);
                        }
                    }

                    return list;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches only the first media field, whatever its Path, so a video held in a later field
        /// is not returned.
        /// </summary>
        public Video GetVideo()
        {
            if (ContainsVideo())
            {
                var contentFieldMedia = (ContentFieldMedia)ContentFields.FirstOrDefault(c => c is ContentFieldMedia);
                var mediaVideo = contentFieldMedia.Medias.FirstOrDefault(m => m is Video);

                return (Video)mediaVideo;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first string of the first text field. When there is none it returns an empty
        /// string, not null.
        /// </summary>
        public string GetComment()
        {
            if (ContainsComment())
            {
                var contentFieldText = (ContentFieldText)ContentFields.FirstOrDefault(c => c is ContentFieldText);
                return contentFieldText.Values.FirstOrDefault();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// True only when the "media" field exists and its Medias list holds at least one Image; a
        /// null Medias gives false through the ?? fallback.
        /// </summary>
        private bool ContainsImage()
        {
            if (ContentFields != null && ContentFields.Any(c => c is ContentFieldMedia && c.Path.Equals("media")))
            {
                // Checks the "media" field itself, even when several
                // media fields exist.
                var contentFieldMedia = (ContentFieldMedia)ContentFields.FirstOrDefault(c => c is ContentFieldMedia && c.Path.Equals("media"));
                var medias = contentFieldMedia.Medias;

                return medias?.Any(m => m is Image) ?? false;
            }

            return false;
        }

        private bool ContainsGallery()
        {
            if (ContentFields != null && ContentFields.Any(c => c is ContentFieldMedia && c.Path.Equals("gallery")))
            {
                // Takes the "gallery" field itself rather than the first media field.
                var contentFieldMedia = (ContentFieldMedia)ContentFields.FirstOrDefault(c => c is ContentFieldMedia && c.Path.Equals("gallery"));
                var medias = contentFieldMedia.Medias;

                return medias?.Any(m => m is Image) ?? false;
            }

            return false;
        }

        /// <summary>
        /// Looks at the first media field only, the same one GetVideo reads, so the two stay
        /// consistent.
        /// </summary>
        private bool ContainsVideo()
        {
            if (ContentFields != null && ContentFields.Any(c => c is ContentFieldMedia))
            {
                var contentFieldMedia = (ContentFieldMedia)ContentFields.FirstOrDefault(c => c is ContentFieldMedia);
                var mediaVideo = contentFieldMedia.Medias;

                return mediaVideo?.Any(m => m is Video) ?? false;
            }

            return false;
        }

        /// <summary>
        /// False for a null or empty Values list; this keeps GetComment from calling FirstOrDefault
        /// on null.
        /// </summary>
        private bool ContainsComment()
        {
            if (ContentFields != null && ContentFields.Any(c => c is ContentFieldText))
            {
                var contentFieldText = (ContentFieldText)ContentFields.FirstOrDefault(c => c is ContentFieldText);
                var comments = contentFieldText.Values;

                return comments?.Any() ?? false;
            }

            return false;
        }

        /// <summary>
        /// Gives the image priority: true only when the "media" field has no Image and the first
        /// media field has a Video. A post with both an image and a video returns false.
        /// </summary>
        public bool ShowVideo()
        {
            if (!ContainsImage() && ContainsVideo())
            {
                return true;
            }

            return false;
        }
    }
}
