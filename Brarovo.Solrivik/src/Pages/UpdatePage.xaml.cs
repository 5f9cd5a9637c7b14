using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Shown instead of the app while this version is older than the one the backend requires.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePage : UpdatePageXaml
    {
        public UpdatePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// There is no way back into an app that has to be updated.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
