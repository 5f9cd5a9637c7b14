/*
 * A Field whose value is a sequence of strings.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class TextField : Field
    {
        public IEnumerable<string> Value { get; set; }
    }
}
