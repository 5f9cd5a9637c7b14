/*
 * Shared base for these view models, passing null to the common BaseViewModel constructor.
 */
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSBaseViewModel : Brarovo.Solrivik.Comun.ViewModels.BaseViewModel
    {
        public WSBaseViewModel()
            : base(null)
        {

        }
    }
}
