using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Servicio para consumir metodos genéricos
    /// </summary>
    public interface IGenericService
    {
        /// <summary>
        /// Tells whether the URL can be reached.
        /// </summary>
        Task<bool> IsReacheableUrlAsync(string url);
    }
}
