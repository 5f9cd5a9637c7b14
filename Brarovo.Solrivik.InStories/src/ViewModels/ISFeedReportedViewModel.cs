/*
 * Backs the confirmation page shown after a report is sent; its accept command pushes a new feed
 * page built by InStoriesPageFactory without awaiting the navigation.
 */
using System.Windows.Input;
using Brarovo.Solrivik.InStories.Factory;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    public class ISFeedReportedViewModel : ISBaseViewModel
    {
        #region Commands

        public ICommand AcceptCommand { get; private set; }
        #endregion

        public ISFeedReportedViewModel()
        {
            AcceptCommand = new Command(AcceptCommandHandler);
        }

        private void AcceptCommandHandler()
        {
            var feedPage = InStoriesPageFactory.CreateFeedPage();
            Navigation.PushAsync(feedPage);
        }
    }
}
