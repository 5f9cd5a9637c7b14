/*
 * Drives a popup that confirms removing a request. It exposes a dismiss command, which closes the
 * modal on the current root page, and a remove command, which closes the modal and then invokes
 * the action given to the constructor. Both handlers start their async work and return at once
 * without awaiting it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.WeShare.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
	public class WSMyAreaRemoveRequestPopupViewModel : WSBaseViewModel
	{
		#region Private vars

		/// <summary>
		/// Action invoked on remove; it stays null with the parameterless constructor, so remove
		/// then just closes the popup.
		/// </summary>
		private Action onAction;

		#endregion

		#region Commands

		public ICommand OnDissmissClickCommand { get; }
        
        public ICommand OnRemoveClickCommand { get; }

        #endregion Commands

        #region Constructors

        public WSMyAreaRemoveRequestPopupViewModel()
        {
			OnDissmissClickCommand = new Command(OnDissmissClickCommandHandler);
			OnRemoveClickCommand = new Command(OnRemoveClickCommandHandler);
        }

        public WSMyAreaRemoveRequestPopupViewModel(Action action) : this()
        {
			onAction = action;
        }

		#endregion Constructors

		#region Private methods

		private async Task DismissClickAsync()
		{
			await WSRootPage.CurrentRootPage.HideModalAsync();
		}

		private async Task RemoveClickAsync()
		{
			await WSRootPage.CurrentRootPage.HideModalAsync();
			// Invoked after the modal hide completes.
			onAction?.Invoke();
		}

        #endregion Private methods
    
        #region Command Implementations

        private void OnDissmissClickCommandHandler()
        {
			DismissClickAsync().ConfigureAwait(false);
        }

        private void OnRemoveClickCommandHandler()
        {
			RemoveClickAsync().ConfigureAwait(false);
        }

        #endregion Command implementaions
    }
}
