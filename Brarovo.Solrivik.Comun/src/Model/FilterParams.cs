/*
 * Plain holder of five float values; each starts at 0 and no range is enforced.
 */
namespace Brarovo.Solrivik.Comun.Model
{
	public class FilterParams
	{
		public float Brightness { get; set; }
		public float Contrast { get; set; }
		public float Saturation { get; set; }
		public float Hue { get; set; }
		public float Luminosity { get; set; }
	}
}
