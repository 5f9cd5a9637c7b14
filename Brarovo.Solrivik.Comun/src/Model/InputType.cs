namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// Kind of value a content field carries, as the GraphQL API writes it (sent by name).
    /// </summary>
    public enum InputType
    {
        TEXT,
        MEDIA
    }
}
