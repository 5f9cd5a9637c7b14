/*
 * Selectable filter entry where only IsSelected goes through SetProperty; Type, Name and Source
 * are plain auto-properties.
 */
using Brarovo.Solrivik.Comun.Enums;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Model
{
	public class Filter : ObservableObject
	{
		public FilterType Type { get; set; }
		public string Name { get; set; }
		bool isSelected;
		public bool IsSelected { 
			get
			{
				return isSelected;
			}
			set
			{
				SetProperty(ref isSelected, value);
            }
        }
		public ImageSource Source { get; set; }
	}
}
