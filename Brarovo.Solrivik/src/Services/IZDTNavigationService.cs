/*
 * Asynchronous navigation contract taking a Xamarin.Forms stack, a title and a friendly URL.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
	public interface IZDTNavigationService
	{
		Task NavigateAsync(INavigation navigation, string title, string friendlyUrl);
	}
}
