/*
 * Fetches one public article by its id and exposes it, with its title as the page title. Loading
 * starts in the constructor and is not awaited, so Article is null until the service answers; a
 * null answer sets a null title, while an exception leaves the title as it was.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// One public article (route /public/news/detail/{id}): title, image, date and text.
    /// </summary>
    public class PublicNewsDetailViewModel : BaseViewModel
    {
        readonly IPublicNewsService publicNewsService = DependencyService.Get<IPublicNewsService>();

        PublicArticle article;

        public PublicNewsDetailViewModel(string articleId) : base(null)
        {
            LoadAsync(articleId).ConfigureAwait(false);
        }

        public PublicArticle Article
        {
            get => article;
            set => SetProperty(ref article, value);
        }

        async Task LoadAsync(string articleId)
        {
            IsBusy = true;
            try
            {
                Article = await publicNewsService.GetPublicArticleDetail(articleId);
                // Read back through the property, so the title follows whatever the service
                // returned.
                Title = Article?.Title;
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
