/*
 * Holds two shared integer page-size constants, 3 and 5.
 */
namespace Brarovo.Solrivik.BoostTheChange.Utils
{
    public class PaginateUtils
    {

        public const int PAGINATED_LIMIT_VIEW = 3;
        public const int PAGINATION_ANSWERS = 5;

    }
}
