namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// State of a content as the GraphQL API writes it (sent by name).
    /// </summary>
    public enum ContentState
    {
        PUBLISHED
    }
}
