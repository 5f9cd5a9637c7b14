/*
 * Groups a version's title, language and ordered content fields for the input of a content
 * mutation.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class Version
    {
        public string Title { get; set; }

        public string Language { get; set; }

        public IEnumerable<Field> ContentFields { get; set; }
    }
}
