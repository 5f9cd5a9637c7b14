/*
 * Gives the search page a non-generic base type tied to TBSearchViewModel, so XAML can derive from
 * it and BindingContext is typed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Tablon.ViewModels;
using Brarovo.Solrivik.Tablon.Service.Model;
using Brarovo.Solrivik.Tablon.Utils;

namespace Brarovo.Solrivik.Tablon.Pages
{
	public class TBSearchPageXaml : ModelBoundContentPage<TBSearchViewModel>
	{
		public TBSearchPageXaml() { }
	}
}
