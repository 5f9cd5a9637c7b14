/*
 * Base content view whose binding context is typed as a view model; a context of any other type
 * reads back as null.
 */
using System.Linq.Expressions;

using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;

using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Views
{
	public abstract class ModelBoundContentView<TViewModel> : ContentView
		where TViewModel : BaseViewModel
	{
		protected TViewModel ViewModel => base.BindingContext as TViewModel;

		/// <summary>
		/// Hides the inherited BindingContext; the getter is private, so callers read the context
		/// through ViewModel.
		/// </summary>
		public TViewModel BindingContext
		{
			private get => base.BindingContext as TViewModel;
			set
			{
				base.BindingContext = value;
				// Raises PropertyChanged under the name that GetPropertyName takes from the
				// lambda.
				this.OnPropertyChanged(ObjectExtensions.GetPropertyName<TViewModel>(() => this.BindingContext));
			}
		}
	}
}
