namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// A comment row that answers a parent row; ParentId holds the parent's RowId.
    /// </summary>
    public interface IChildCommentRow : ICommentRow
    {
    }
}
