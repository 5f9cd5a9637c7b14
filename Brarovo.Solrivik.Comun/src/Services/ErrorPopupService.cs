using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Shows the backend error popup (ErrorPopupPage) over the current page. One popup at a time:
    /// a second error while it is open only updates its texts.
    /// </summary>
    public class ErrorPopupService : IErrorPopupService
    {
        private ErrorPopupPage errorPopupPage;

        public Task ShowErrorPopupAsync(int codeError, ResponseError responseError = null)
        {
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                if (errorPopupPage == null)
                {
                    errorPopupPage = new ErrorPopupPage
                    {
                        BindingContext = new ErrorPopupViewModel()
                    };
                }

                // The backend text is shown when the response carries one; otherwise the view
                // model keeps its connection error text.
                ((ErrorPopupViewModel)errorPopupPage.BindingContext).UpdateError(codeError, responseError?.Error ?? responseError?.Message);

                if (!PopupNavigation.Instance.PopupStack.Contains(errorPopupPage))
                {
                    await PopupNavigation.Instance.PushAsync(errorPopupPage);
                }
            });
        }

        public Task CloseErrorPopupAsync()
        {
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                if (errorPopupPage != null && PopupNavigation.Instance.PopupStack.Contains(errorPopupPage))
                {
                    await PopupNavigation.Instance.RemovePageAsync(errorPopupPage);
                }
            });
        }
    }
}
