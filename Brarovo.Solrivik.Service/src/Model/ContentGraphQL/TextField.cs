/*
 * Field subtype carrying its value as a sequence of strings.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class TextField : Field
    {
        public IEnumerable<string> Value { get; set; }
    }
}
