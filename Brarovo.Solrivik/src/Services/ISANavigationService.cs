using System.Threading.Tasks;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
	public interface ISANavigationService
	{
		/// <summary>
		/// The parameter is named zhHeaderItem, but its type is SAHeaderItem.
		/// </summary>
		Task NavigateAsync(INavigation navigation, SAHeaderItem zhHeaderItem, string title, string friendlyUrl);
	}
}
