/*
 * View-model base for this module, built by calling BaseViewModel with null.
 */
using Brarovo.Solrivik.Comun.ViewModels;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBBaseViewModel : BaseViewModel
    {
		#region Constructor.

		/// <summary>
		/// Constructor.
		/// </summary>
		public TBBaseViewModel() : base(null)
		{
		}

		#endregion
	}
}
