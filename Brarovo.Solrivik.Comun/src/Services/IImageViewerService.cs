using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Servicio para visualizar imagenes https
    /// </summary>
    public interface IImageViewerService
    {
        /// <summary>
        /// Visualizar un carrusel de imagenes donde la imagen seleccionada se muestra primero
        /// </summary> 
        /// <param name="images"></param>
        /// <param name="currentImage"></param>
        void View(List<string> images, string currentImage, IDictionary<string, string> headers = null);

        /// <summary>
        /// Visualizar una unica imagen
        /// </summary>
        /// <param name="image"></param>
        /// <param name="headers"></param>
        void View(string image, IDictionary<string, string> headers = null);
    }
}
