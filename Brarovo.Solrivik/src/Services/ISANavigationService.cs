/*
 * Defines an awaitable contract for navigating on a Xamarin.Forms navigation stack using a header
 * item, title and friendly URL.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
	public interface ISANavigationService
	{
		Task NavigateAsync(INavigation navigation, SAHeaderItem saHeaderItem, string title, string friendlyUrl);
	}
}
