namespace Brarovo.Solrivik.Comun.Utils
{
	/// <summary>
	/// Paths start with "/" so they can be joined onto a base address; page names are sent as text,
	/// so renaming one changes what the analytics side records.
	/// </summary>
	public static class InetGaiConstants
	{
		// Constantes para enviar a google analytics un pageview
		public const string PAGEVIEW_HIT_TYPE = "pageview";

		// Url de pantallas
		public const string HOME_URL = "/";
		public const string NOTIFICATIONS_URL = "/notifications";

		// Nombre de las pantallas
		public const string MAINTENANCE_NAME = "Maintenance";
		public const string PUBLIC_LANDING_NAME = "Home Publica";
		public const string HOME_NAME = "Home";
		public const string LOGIN_NAME = "Login";
		public const string NOTIFICATIONS_NAME = "Notifications";

		// Nombre de la pantalla para albevio
		public const string ALBEVIO_NAME = "AlbeVio";
		/// <summary>
		/// A path segment, not a page name, despite sitting with the AlbeVio name.
		/// </summary>
		public const string ALBEVIO_EXIT_GA = "/exit";

		// Constantes para crear urls de fashionnews
		public const string FASHION_NEWS_URL = "/news";
		public const string FASHION_ICON_URL = "/icon";
		public const string FASHION_HASHTAG_URL = "/hashtag";

	}
}
