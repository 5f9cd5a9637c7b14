/*
 * GraphQL response whose data is typed as T, alongside any returned errors.
 */
namespace Brarovo.Solrivik.Comun.Model
{
    public interface IGraphQLResponse<T>
    {
        T Data { get; set; }

        GraphQLError[] Errors { get; set; }
    }
}
