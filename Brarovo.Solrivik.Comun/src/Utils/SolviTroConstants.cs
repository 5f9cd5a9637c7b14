/*
 * String constants for the SolviTro consent: a category id prefix, an event name and three state
 * labels.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
	public static class SolviTroConstants
	{
		public const string PREFIX_CATEGORY_ID = "SolviTro_";
		public const string EVENT_OPEN_SOLVITRO_CONSENT = "OpenSolviTroConsent";

		public const string ALWAYS_ACTIVE = "always active";
		public const string ACTIVE = "active";
		public const string INACTIVE = "inactive";
	}
}
