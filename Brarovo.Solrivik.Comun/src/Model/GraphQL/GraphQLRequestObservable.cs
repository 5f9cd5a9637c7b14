/*
 * Observable counterpart of GraphQLRequest; the setters are private, so subclasses supply values
 * by overriding the virtual getters.
 */
namespace Brarovo.Solrivik.Comun.Model
{
    public class GraphQLRequestObservable : ObservableObject, IGraphQLRequest
    {
        public virtual string Query { get; private set; }
        public virtual string OperationName { get; private set; }
        public virtual object Variables { get; private set; }
    }
}
