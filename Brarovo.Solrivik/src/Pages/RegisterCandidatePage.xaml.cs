using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// A candidate's sign-up: personal data, password under its rules, and where (market, region,
    /// province, city; each choice loads the next list) and the phone prefix.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterCandidatePage : RegisterCandidatePageXaml
    {
        public RegisterCandidatePage()
        {
            InitializeComponent();
        }
    }
}
