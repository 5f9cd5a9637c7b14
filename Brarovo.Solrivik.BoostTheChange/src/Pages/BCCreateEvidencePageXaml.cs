/*
 * Ties the create-evidence page to BCCreateEvidenceViewModel through a non-generic class that
 * closes the generic ModelBoundContentPage base.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCCreateEvidencePage : BCCreateEvidencePageXaml
    {
    }

    public class BCCreateEvidencePageXaml : ModelBoundContentPage<Brarovo.Solrivik.BoostTheChange.ViewModels.BCCreateEvidenceViewModel>
    {
        public BCCreateEvidencePageXaml()
        {
        }
    }
}
