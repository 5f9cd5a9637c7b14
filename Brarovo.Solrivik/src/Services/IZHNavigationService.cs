/*
 * Moves the given navigation stack to the section chosen in a ZH header item.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
	public interface IZHNavigationService
	{
		Task NavigateAsync(INavigation navigation, ZHHeaderItem zhHeaderItem, string title, string friendlyUrl);
	}
}
