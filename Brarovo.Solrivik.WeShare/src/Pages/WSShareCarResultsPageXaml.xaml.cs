/*
 * Declares a Xamarin.Forms page whose generic base class is typed to WSShareCarResultsViewModel,
 * and adds nothing of its own.
 */
namespace Brarovo.Solrivik.WeShare.Pages
{
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;


	using Brarovo.Solrivik.WeShare.ViewModels;

	public class WSShareCarResultsPageXaml : ModelBoundContentPage<WSShareCarResultsViewModel>
	{
		/// <summary>
		/// The constructor only runs the base page constructor.
		/// </summary>
		public WSShareCarResultsPageXaml()
		{
		}
	}
}
