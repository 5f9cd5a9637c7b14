/*
 * Lists articles. Each time the page appears it starts the view model's InitAsync without waiting
 * for it, and a tapped article goes to ArticleTappedCommand.
 */
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : HomePageXaml
    {
        public HomePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BindingContext?.InitAsync().ConfigureAwait(false);
        }

        private void OnArticleTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection lets the same row be tapped again.
            ArticlesList.SelectedItem = null;
            BindingContext?.ArticleTappedCommand.Execute(e.Item as ArticleItem);
        }
    }
}
