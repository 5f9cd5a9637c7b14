/*
 * Each appearance asks the view model to load the languages again. Tapping a LanguageItem stores
 * its locale as SelectedLanguage first and then calls SelectedLanguageHandler.
 */
using Brarovo.Solrivik.Model.Language;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The app's languages ("automatic" first); tapping one changes the app's language.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePage : LanguagePageXaml
    {
        public LanguagePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BindingContext?.GetLanguagesAvailables();
        }

        void OnLanguageTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection means no row stays selected and the same language can be
            // tapped again. Taps on items of other types do nothing further.
            LanguagesList.SelectedItem = null;
            if (e.Item is LanguageItem language)
            {
                BindingContext.SelectedLanguage = language.Locale;
                BindingContext.SelectedLanguageHandler();
            }
        }
    }
}
