/*
 * The constructor loads compiled XAML; the ChallengeThreeLandingViewModel binding is inherited
 * from ChallengeThreeLandingPageXaml.
 */
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeThreeLandingPage : ChallengeThreeLandingPageXaml
    {
        public ChallengeThreeLandingPage()
        {
            InitializeComponent();
        }
    }
}
