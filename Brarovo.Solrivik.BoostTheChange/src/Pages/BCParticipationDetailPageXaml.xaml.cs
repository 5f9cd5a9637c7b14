/*
 * Declares a page typed by its generic base to BCParticipationDetailViewModel, adding no behavior.
 */
namespace Brarovo.Solrivik.BoostTheChange.Pages 
{
    public class BCParticipationDetailPageXaml : ModelBoundContentPage<Brarovo.Solrivik.BoostTheChange.ViewModels.BCParticipationDetailViewModel>
    {
        /// <summary>
        /// Empty body; only the implicit base constructor runs.
        /// </summary>
        public BCParticipationDetailPageXaml()
        {
        }
    }
}
