/*
 * Abstract page base that fixes its generic base type to the observation photo view model.
 */
namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public abstract class BCObservationPhotoPageXaml : ModelBoundContentPage<Brarovo.Solrivik.BoostTheChange.ViewModels.BCObservationPhotoViewModel>
    {
        /// <summary>
        /// Protected, so only derived page classes can call this constructor.
        /// </summary>
        protected BCObservationPhotoPageXaml() {}
    }
}
