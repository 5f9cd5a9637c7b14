/*
 * Field input carrying text values; the requests here send a one-item list holding the post body.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class TextField : Field
    {
        public IEnumerable<string> Value { get; set; }
    }
}
