namespace Brarovo.Solrivik.Comun.Enums
{
    /// <summary>
    /// Define el tipo de camara a usar
    /// </summary>
    public enum CameraType
    {
        /// <summary>
        /// Camara trasera
        /// </summary>
        Back,
        /// <summary>
        /// Camara frontal
        /// </summary>
        Front
    }
}
