using System.Threading.Tasks;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    /// <summary>
    /// Interfaz que debe implementar los ViewModel de todas aquellas páginas que se puedan cerrar.
    /// </summary>
    public interface IClosable
    {
        /// <summary>
        /// Cierra la página actual.
        /// </summary>
        Task Close();
    }
}
