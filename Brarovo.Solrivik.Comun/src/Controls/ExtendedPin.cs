/*
 * Pin types for ExtendedMap: the base adds image names and an icon size and starts with an empty
 * label, and the generic form carries a payload fixed at construction.
 */
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.Comun.Controls
{
	/// <summary>
	///    Extended pin used in ExtendedMap
	/// </summary>
	public class ExtendedPin : Pin
	{
		public string Image { get; set; }
		public string HighlightImage { get; set; }
		public int IconSize { get; set; }

		public ExtendedPin()
		{
			Label = string.Empty;
		}
	}


	public class ExtendedPin<T> : ExtendedPin
	{
		public T Data { get; }

		public ExtendedPin(T data)
		{
			Data = data;
		}
	}
}
