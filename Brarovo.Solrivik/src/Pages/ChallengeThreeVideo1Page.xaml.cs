/*
 * Loads compiled XAML and binds to the same ChallengeThreeLandingViewModel as the landing pages,
 * through their base.
 */
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeThreeVideo1Page : ChallengeThreeLandingPageXaml
    {
        public ChallengeThreeVideo1Page()
        {
            InitializeComponent();
        }
    }
}
