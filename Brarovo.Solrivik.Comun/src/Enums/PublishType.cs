namespace Brarovo.Solrivik.Comun.Enums
{
    /// <summary>
    /// Kind of media being published.
    /// </summary>
    public enum PublishType
    {
        /// <summary>
        /// Imagenes a publicar
        /// </summary>
        Image,

        /// <summary>
        /// Videos a publicar
        /// </summary>
        Video
    }
}
