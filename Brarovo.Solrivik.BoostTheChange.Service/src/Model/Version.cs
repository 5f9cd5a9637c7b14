/*
 * One language version of content: its title, its language and its list of Field entries.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class Version
    {
        public string Title { get; set; }
        public string Language { get; set; }
        public IEnumerable<Field> ContentFields { get; set; }
    }
}
