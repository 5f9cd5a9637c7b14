/*
 * Code-behind that only loads its compiled XAML; ChallengeThreeLandingPageXaml supplies the view
 * model binding.
 */
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChallengeThreeLanding1Page : ChallengeThreeLandingPageXaml
    {
        public ChallengeThreeLanding1Page()
        {
            InitializeComponent();
        }
    }
}
