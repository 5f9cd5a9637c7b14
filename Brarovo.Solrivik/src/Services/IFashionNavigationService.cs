/*
 * Asynchronous navigation contract taking a Xamarin.Forms navigation stack, a fashion header item,
 * a title and a friendly URL.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
	public interface IFashionNavigationService
	{
		Task NavigateAsync(INavigation navigation, FashionHeaderItem fashionHeaderItem, string title, string friendlyUrl);
	}
}
