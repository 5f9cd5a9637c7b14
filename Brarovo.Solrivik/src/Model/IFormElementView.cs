using System.Collections.Generic;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// The view of a form field: the values the user entered and their check.
    /// </summary>
    public interface IFormElementView
    {
        /// <summary>
        /// The entered values; null or empty when nothing was entered.
        /// </summary>
        IEnumerable<string> GetValues();

        /// <summary>
        /// True when the field has a value; shows the field's error otherwise.
        /// </summary>
        bool Validate();
    }
}
