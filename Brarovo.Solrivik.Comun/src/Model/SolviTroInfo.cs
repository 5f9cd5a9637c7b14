/*
 * Pairs the banner and preference center models; it carries no JSON attributes itself.
 */
namespace Brarovo.Solrivik.Comun.Model
{
	public class SolviTroInfo
	{
		public SolviTroBanner SolviTroBanner { get; set; }
		public SolviTroPreferenceCenter SolviTroPreferenceCenter { get; set; }
	}
}
