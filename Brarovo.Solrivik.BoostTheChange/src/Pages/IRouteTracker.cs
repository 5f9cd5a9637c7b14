using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    /// <summary>
    /// Interfaz que indica que una página es tracable
    /// </summary>
    public interface IRouteTracker
	{
        /// <summary>
        /// Fija el menu que ha funcionado para poder ser analizado.
        /// </summary>
        /// <param name="menuItem">menu</param>
        void SetMenuItem(InetMenu menuItem);

        /// <summary>
        /// Obtiene el menu seleccionado para estadísticas 
        /// </summary>
        InetMenu GetMenuItem();


        /// <summary>
        /// Track de una página de Google Analytics
        /// </summary>
        void TrackGoogleAnalyticsPageView();
    }
}
