/*
 * Forwards the public news list's events to its PublicNewsViewModel: tapping a row opens that
 * article, and the last loaded row coming into view asks for the next page.
 */
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The public news list; the last row appearing loads the next page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PublicNewsPage : PublicNewsPageXaml
    {
        public PublicNewsPage()
        {
            InitializeComponent();
        }

        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Only the last loaded row triggers the load; with 10 articles, index 9 appearing runs
            // LoadMoreCommand, and earlier rows do nothing.
            if (e.ItemIndex == BindingContext.Articles.Count - 1)
            {
                BindingContext.LoadMoreCommand.Execute(null);
            }
        }

        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection removes the row highlight and lets the same row be tapped
            // again; an item that is not a PublicArticle is passed as null.
            ArticlesList.SelectedItem = null;
            BindingContext.ArticleTappedCommand.Execute(e.Item as PublicArticle);
        }
    }
}
