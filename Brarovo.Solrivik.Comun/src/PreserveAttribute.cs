using System;

// This file can be included to your project in order to prevent the linker removing unused or unreferenced classes, properties and fields.
namespace Brarovo.Solrivik.Comun
{
    /// <summary>
    /// Attribute used to preserve a class, a parameter or a field when compiler optimization occurs.
    /// </summary>
    public class PreserveAttribute : Attribute
    {
        /// <summary>
        /// Keeps every member of the marked type, not only the type itself.
        /// </summary>
        public bool AllMembers;

        /// <summary>
        /// Initializes a new instance of <see cref="PreserveAttribute"/>.
        /// </summary>
        public PreserveAttribute()
        {
        }
    }
}
