/*
 * Exposes a single dismiss command that hides the current modal on the root page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSExpressTripInfoViewModel : WSBaseViewModel
    {
        public ICommand OnDissmissClickCommand { get; }

        public WSExpressTripInfoViewModel() {
            OnDissmissClickCommand = new Command(OnDissmissClickCommandHandler);
        }

        async Task DismissClickAsync()
        {
            await Pages.WSRootPage.CurrentRootPage.HideModalAsync();
        }

        private void OnDissmissClickCommandHandler()
        {
            // The hide is started but not awaited, so the command returns before the modal has
            // closed.
            DismissClickAsync().ConfigureAwait(false);
        }
    }
}
