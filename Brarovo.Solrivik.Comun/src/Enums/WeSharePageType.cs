namespace Brarovo.Solrivik.Comun.Enums
{
    /// <summary>
    /// Selects which section OpenWeShareAsync opens; the car-sharing and activity-sharing values
    /// each come in home, detail and my-area variants, with extra express and online-events pages.
    /// </summary>
    public enum WeSharePageType
    {
        /// <summary>
        /// Pagina Home Wesshare
        /// </summary>
        HOME,

        /// <summary>
        /// Pagina Home de compartir coche
        /// </summary>
        SHARE_CAR_HOME,

        /// <summary>
        /// Pagina detalle de compartir coche
        /// </summary>
        SHARE_CAR_DETAIL,

        /// <summary>
        /// Pagina express de compartir coche
        /// </summary>
        SHARE_CAR_EXPRESS,

        /// <summary>
        /// Pagina mi area de compartir coche
        /// </summary>
        SHARE_CAR_MY_AREA,

        /// <summary>
        /// Pagina Home de compartir actividad
        /// </summary>
        SHARE_ACTIVITY_HOME,


        /// <summary>
        /// Pagina detalle de compartir actividad
        /// </summary>
        SHARE_ACTIVITY_DETAIL,

        /// <summary>
        /// Pagina mi area de compartir actividad
        /// </summary>
        SHARE_ACTIVITY_MY_AREA,

        /// <summary>
        /// Pagina eventos online de compartir actividad
        /// </summary>
        SHARE_ACTIVITY_ONLINE_EVENTS,

        /// <summary>
        /// Profile page, shared by both sharing areas.
        /// </summary>
        PROFILE
    }
}
