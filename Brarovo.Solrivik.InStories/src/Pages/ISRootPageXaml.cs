using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Class ISRootPageXaml.
    /// Implements the <see cref="ModelBoundContentPage{ISRootPageViewModel}" />
    /// </summary>
    /// <seealso cref="ModelBoundContentPage{ISRootPageViewModel}" />
    public class ISRootPageXaml : ModelBoundContentPage<ViewModels.ISRootPageViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ISRootPageXaml"/> class.
        /// </summary>
        public ISRootPageXaml()
        {
        }
    }
}
