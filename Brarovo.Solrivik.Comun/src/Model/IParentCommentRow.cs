using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// A comment row that has child comments; ChildrenCount is exposed separately from the Children
    /// list.
    /// </summary>
    public interface IParentCommentRow : ICommentRow
    {
        /// <summary>
        /// Numero de comentarios hijos
        /// </summary>
        int ChildrenCount { get; }

        /// <summary>
        /// Lilstado de comentarios
        /// </summary>
        IList<ICommentRow> Children { get; }
    }
}
