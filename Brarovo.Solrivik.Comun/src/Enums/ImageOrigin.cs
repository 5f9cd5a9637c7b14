namespace Brarovo.Solrivik.Comun.Enums
{
    /// <summary>
    /// Origen de la imagen
    /// </summary>
    public enum ImageOrigin
    {
        /// <summary>
        /// Camara
        /// </summary>
        Camera,
        /// <summary>
        /// Galeria
        /// </summary>
        Gallery
    }
}
