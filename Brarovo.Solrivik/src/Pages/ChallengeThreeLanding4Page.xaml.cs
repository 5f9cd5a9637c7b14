/*
 * Loads compiled XAML only; behaviour comes from the layout and ChallengeThreeLandingViewModel.
 */
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeThreeLanding4Page : ChallengeThreeLandingPageXaml
    {
        public ChallengeThreeLanding4Page()
        {
            InitializeComponent();
        }
    }
}
