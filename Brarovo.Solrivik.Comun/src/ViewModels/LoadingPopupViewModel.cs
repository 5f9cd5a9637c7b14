/*
 * A view model type for the loading popup with no behaviour beyond BaseViewModel.
 */
namespace Brarovo.Solrivik.Comun.ViewModels
{
    public class LoadingPopupViewModel : BaseViewModel
    {
        public LoadingPopupViewModel() : base()
        {
        }
    }
}
