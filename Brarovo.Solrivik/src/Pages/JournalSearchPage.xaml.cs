/*
 * Page code-behind whose XAML is compiled at build time and loaded on construction.
 */
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalSearchPage : JournalSearchPageXaml
    {
        public JournalSearchPage()
        {
            // Builds the XAML-declared controls; they are unset until this runs.
            InitializeComponent();
        }
    }
}
