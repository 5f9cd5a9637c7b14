/*
 * Closes ModelBoundContentPage over BCUploadObservationViewModel as the base that
 * BCUploadObservationPage inherits.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public class BCUploadObservationPageXaml : ModelBoundContentPage<BCUploadObservationViewModel>
    {
        /// <summary>
        /// Adds no setup; only the implicit base constructor runs.
        /// </summary>
        public BCUploadObservationPageXaml()
        {
        }
    }
}
