/*
 * Holds a title, a language and a sequence of Field entries, which may be text or media subtypes.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class Version
    {
        public string Title { get; set; }
        public string Language { get; set; }
        public IEnumerable<Field> ContentFields { get; set; }
    }
}
