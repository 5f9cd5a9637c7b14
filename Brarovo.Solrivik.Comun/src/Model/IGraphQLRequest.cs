/*
 * Query text, operation name and variables object that make up a GraphQL request.
 */
namespace Brarovo.Solrivik.Comun.Model
{
    public interface IGraphQLRequest
    {
        string Query { get; }
        string OperationName { get; }
        object Variables { get; }
    }
}
