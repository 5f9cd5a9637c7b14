/*
 * Loads compiled XAML; like its sibling pages, it takes ChallengeThreeLandingViewModel from
 * ChallengeThreeLandingPageXaml.
 */
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeThreeVideo2Page : ChallengeThreeLandingPageXaml
    {
        public ChallengeThreeVideo2Page()
        {
            InitializeComponent();
        }
    }
}
