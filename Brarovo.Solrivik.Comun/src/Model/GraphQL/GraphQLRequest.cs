namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// Subclasses give the values by overriding the virtual members.
    /// </summary>
    public class GraphQLRequest : IGraphQLRequest
    {
        public virtual string Query { get; }
        public virtual string OperationName { get; }
        public virtual object Variables { get; }
    }
}
