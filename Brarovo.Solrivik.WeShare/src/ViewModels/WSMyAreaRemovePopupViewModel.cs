/*
 * Backs a removal confirmation popup with two commands. Dismiss closes the modal shown on the
 * current root page, and remove closes it and then runs the callback passed to the constructor.
 * Each command handler starts its async work without awaiting it, so the command returns before
 * the popup has closed.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.WeShare.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
	public class WSMyAreaRemovePopupViewModel : WSBaseViewModel
	{
		#region Private vars

		/// <summary>
		/// Callback for a confirmed removal; it is null after the parameterless constructor, and
		/// then remove only closes the popup.
		/// </summary>
		private Action onAction;

		#endregion

		#region Commands

		public ICommand OnDissmissClickCommand { get; }

		public ICommand OnRemoveClickCommand { get; }

		#endregion Commands

		#region Constructors

		public WSMyAreaRemovePopupViewModel()
		{
			OnDissmissClickCommand = new Command(OnDissmissClickCommandHandler);
			OnRemoveClickCommand = new Command(OnRemoveClickCommandHandler);
		}

		public WSMyAreaRemovePopupViewModel(Action action) : this()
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
			// Runs only after the hide has completed.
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
