namespace Brarovo.Solrivik.WeShare.Pages
{
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;


	using Brarovo.Solrivik.Xamarin.Mvvm;
	using Brarovo.Solrivik.Xamarin.Service.Core;
	using Brarovo.Solrivik.Xamarin.Service.Mvvm;
	using Brarovo.Solrivik.WeShare.ViewModels;
	using Brarovo.Solrivik.WeShare.Services;
	using Brarovo.Solrivik.WeShare.Resources.Strings;
	using Brarovo.Solrivik.Xamarin.Entidades.Core;
	using Brarovo.Solrivik.WeShare.Entidades;

	/// <summary>
	/// Page for shared-ride search results; the ModelBoundContentPage base ties it to
	/// WSShareCarResultsViewModel, so this class itself declares no members.
	/// </summary>
	public class WSShareCarResultsPageXaml : ModelBoundContentPage<WSShareCarResultsViewModel>
	{
		/// <summary>
		/// The constructor is empty and makes no InitializeComponent call.
		/// </summary>
		public WSShareCarResultsPageXaml()
		{
		}
	}
}
