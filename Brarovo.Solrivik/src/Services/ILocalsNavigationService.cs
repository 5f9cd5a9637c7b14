/*
 * Asynchronous navigation contract taking a Xamarin.Forms navigation stack, a locals header item,
 * a title and a friendly URL.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
	public interface ILocalsNavigationService
	{
		Task NavigateAsync(INavigation navigation, LocalsHeaderItem localsHeaderItem, string title, string friendlyUrl);
	}
}
