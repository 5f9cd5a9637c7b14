/*
 * The constructor only loads the layout; ChallengeThreeLandingViewModel is shared with the other
 * pages through the base.
 */
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeThreeLanding3Page : ChallengeThreeLandingPageXaml
    {
        public ChallengeThreeLanding3Page()
        {
            InitializeComponent();
        }
    }
}
