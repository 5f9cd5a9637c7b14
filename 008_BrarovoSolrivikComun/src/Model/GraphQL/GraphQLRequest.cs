namespace Brarovo.Solrivik.Comun.Model.GraphQL
{
    /// <summary>
    /// Setters are private, so from outside the class values can be filled only by deserialization
    /// or by subclasses overriding the virtual members.
    /// </summary>
    public class GraphQLRequest : IGraphQLRequest
    {
        public virtual string Query { get; private set; }
        public virtual string OperationName { get; private set; }
        public virtual object Variables { get; private set; }
    }
}
