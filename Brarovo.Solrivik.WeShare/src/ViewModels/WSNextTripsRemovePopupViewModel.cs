/*
 * Confirmation popup logic for removing an upcoming trip. Dismiss only hides the current root
 * modal. Remove hides the modal and then runs the callback given to the constructor, so the
 * caller's removal starts only after the popup has closed. With the parameterless constructor no
 * callback is stored, and remove just closes the popup.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.WeShare.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSNextTripsRemovePopupViewModel : WSBaseViewModel
    {
        #region Members
        /// <summary>
        /// Caller-supplied removal step; it is null when the parameterless constructor is used.
        /// </summary>
        private Action onAction;
        #endregion

        #region Properties
        #endregion

        #region Commands
        public ICommand OnDissmissClickCommand { get; }
        public ICommand OnRemoveClickCommand { get; }
        #endregion

        #region Constructor
        public WSNextTripsRemovePopupViewModel()
        {
            OnDissmissClickCommand = new Command(OnDissmissClickCommandHandler);
            OnRemoveClickCommand = new Command(OnRemoveClickCommandHandler);
        }

        public WSNextTripsRemovePopupViewModel(Action action) : this()
        {
            onAction = action;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Dismiss click method
        /// </summary>
        /// <returns>The click async.</returns>
        private async Task DismissClickAsync()
        {
            await WSRootPage.CurrentRootPage.HideModalAsync();
        }

        private async Task RemoveClickAsync()
        {
            await WSRootPage.CurrentRootPage.HideModalAsync();
            // Runs after the await, so it is skipped if hiding the modal throws.
            onAction?.Invoke();
        }

        #endregion

        #region EventHandlers

        private void OnDissmissClickCommandHandler()
        {
            DismissClickAsync().ConfigureAwait(false);
        }

        private void OnRemoveClickCommandHandler()
        {
            // Fire-and-forget: the command returns at once while the modal closes.
            RemoveClickAsync().ConfigureAwait(false);
        }

        #endregion
    }
}
