/*
 * Declares a page class with no members of its own; all its behaviour comes from
 * ModelBoundContentPage typed with BCOnBoardingViewModel.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Grid = Xamarin.Forms.Grid;

namespace Brarovo.Solrivik.BoostTheChange.Pages {
	public class BCOnBoardingPageXaml : ModelBoundContentPage<BCOnBoardingViewModel> {

		#region Constructor

		/// <summary>
		/// Only calls the parameterless base constructor.
		/// </summary>
		public BCOnBoardingPageXaml() : base() {
		}

        #endregion
    }
}
