namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// The paging state of a list loaded page by page: whether another page can be asked for.
    /// </summary>
    public class Pagination
    {
        public bool HasMoreItems { get; set; }

        /// <summary>
        /// A pagination that asks for no further page until a loaded page says there are more.
        /// </summary>
        public static Pagination CreatePaginationLocked()
        {
            return new Pagination { HasMoreItems = false };
        }
    }
}
