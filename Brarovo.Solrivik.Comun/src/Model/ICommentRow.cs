/*
 * A comment row identified by its own id and its parent's id.
 */
namespace Brarovo.Solrivik.Comun.Model
{
    public interface ICommentRow
    {
        string RowId { get; }

        string ParentId { get; }
    }
}
