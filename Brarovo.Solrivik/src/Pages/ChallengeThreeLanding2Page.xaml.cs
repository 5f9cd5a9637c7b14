/*
 * Loads its compiled XAML layout; the binding to ChallengeThreeLandingViewModel comes from the
 * shared base.
 */
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeThreeLanding2Page : ChallengeThreeLandingPageXaml
    {
        public ChallengeThreeLanding2Page()
        {
            InitializeComponent();
        }
    }
}
