/*
 * Loads the fashion summary for one content id as soon as the view model is built, then records a
 * page view whose URL is built from the content id and title. Each assignment to
 * CurrentFashionSummaryItem fetches that item's full detail, and only once: loading and loaded
 * flags are kept on the item itself. A tap command, or an upward carousel swipe on Android, opens
 * the item's detail carousel as a modal page. IsOpeningFashionDetail keeps a second modal from
 * opening while one open is still in progress.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using PanCardView.EventArgs;
using PanCardView.Enums;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class FashionSummaryViewModel : BaseViewModel, IFriendlyUrl
    {
        private readonly IFashionService fashionService = DependencyService.Get<IFashionService>();
        private readonly FashionSummaryRequest fashionSummaryRequest;
        private FashionSummaryPageItem fashionSummaryPageItem;

        public FashionSummaryViewModel(string contentId) : base(null)
        {
            this.fashionSummaryRequest = new FashionSummaryRequest(contentId);
            this.ContentId = contentId;
            this.OpenFashionArticleCommand = new Command<FashionSummaryItem>(this.OpenFashionArticleCommandHandler);
            this.CarouselSwipeCommand = new Command<ItemSwipedEventArgs>(this.OpenFashionArticleCommandHandler);
            // Not awaited, so FashionSummaryPageItem stays null until the summary request finishes
            // and bindings first see null.
            this.InitializeAsync().ConfigureAwait(false);
        }

        public bool IsOpeningFashionDetail { get; private set; }

        public string FriendlyUrl { get; set; }

        public string ContentId { get; set; }

        public FashionSummaryPageItem FashionSummaryPageItem
        {
            get => this.fashionSummaryPageItem;
            set => this.SetProperty(ref this.fashionSummaryPageItem, value);
        }

        public FashionSummaryItem CurrentFashionSummaryItem
        {
            // Write-only, and the detail load it starts is not awaited. Assigning an item that is
            // already loading or fully loaded does nothing.
            set => this.LoadFashionArticleAsync(value).ConfigureAwait(false);
        }

        public ICommand CarouselSwipeCommand { get; }

        public ICommand OpenFashionArticleCommand { get; }

        private async Task InitializeAsync()
        {
            try
            {
                var response = await fashionService.GetFashionSummaryAsync(this.fashionSummaryRequest);
                this.FashionSummaryPageItem = new FashionSummaryPageItem(response);
            }
            catch (Exception error)
            {
                this.log.WriteLine(error);
            }
            finally
            {
                // Placed in finally so the page view is recorded even when the summary request
                // fails; the title then goes through as null.
                GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(this.GetTrackUrl(), this.FashionSummaryPageItem?.TitleContent));
            }
        }

        private async Task NavigateToFashionArticleAsync(FashionSummaryItem fashionSummaryItem)
        {
            try
            {
                // Ignores items without detail content, and taps or swipes that arrive while
                // another modal open is still running.
                if (fashionSummaryItem?.FashionDetailBase == null || this.IsOpeningFashionDetail)
                {
                    return;
                }
                this.IsOpeningFashionDetail = true;
                var fashionDetailPage = this.CreateFashionDetailPage(fashionSummaryItem);
                // On iOS the page is wrapped in a NavigationPage so the modal has its own
                // navigation stack; other platforms show the page directly.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    fashionDetailPage = new NavigationPage(fashionDetailPage);
                }
                await RootPage.Instance().ShowModalAsync(fashionDetailPage);
                // The flag is cleared only after ShowModalAsync completes. The catch also clears
                // it, so a failed open does not block later ones.
                this.IsOpeningFashionDetail = false;
            }
            catch (Exception error)
            {
                this.log.WriteLine(error);
                this.IsOpeningFashionDetail = false;
            }
        }

        private async Task LoadFashionArticleAsync(FashionSummaryItem fashionSummaryItem)
        {
            try
            {
                // There are three reasons to skip: the item has no content id, a load for this
                // item is already running, or its detail is already fully loaded. Because the
                // flags live on each item, loading one item never blocks another.
                if (string.IsNullOrEmpty(fashionSummaryItem?.FashionDetailBase?.IdContent) || fashionSummaryItem.IsLoadingFashionDetail || fashionSummaryItem.FashionDetailIsFullLoaded)
                {
                    return;
                }
                fashionSummaryItem.IsLoadingFashionDetail = true;
                var request = new FashionDetailRequest(fashionSummaryItem.FashionDetailBase.IdContent);
                var fashionDetail = await this.fashionService.GetDetailAsync(request);
                // A null detail leaves FashionDetailIsFullLoaded false, so selecting the item
                // again retries the request.
                if (fashionDetail != null)
                {
                    fashionSummaryItem.FashionDetailBase.Reload(fashionDetail);
                    fashionSummaryItem.FashionDetailIsFullLoaded = true;
                }
                fashionSummaryItem.IsLoadingFashionDetail = false;
            }
            catch (Exception error)
            {
                this.log.WriteLine(error);
                fashionSummaryItem.IsLoadingFashionDetail = false;
            }
        }

        private Page CreateFashionDetailPage(FashionSummaryItem fashionSummaryItem)
        {
            // The title falls back to the summary item's own title when the detail has none.
            var fashionDetailPage = new FashionDetailCarouselPage(true)
            {
                BindingContext = new FashionDetailsCarouselViewModel(fashionSummaryItem.FashionDetailBase, this.FriendlyUrl)
                {
                    Title = fashionSummaryItem.FashionDetailBase.Title ?? fashionSummaryItem.Title
                }
            }; 

            // The modal's bar has no back icon and shows a close icon on the right that closes the
            // page.
            var navigationBar = InetNavigationBar.GetNavigationBar(fashionDetailPage);
            navigationBar.HasLeftIcon = false;
            navigationBar.HasRightIcon = true;
            navigationBar.RightIconImage = "ic_close_black";
            navigationBar.RightIconAction = InetNavigationBar.NavigationAction.Close;
            // The margin is adjusted on the view named RightIcon inside the navigation bar.
            var rightIconView = navigationBar.FindByName<View>("RightIcon");
            rightIconView.Margin = new Thickness(2.5, 6.5, 5, 4);
            navigationBar.HasLine = false;
            return fashionDetailPage;
        }

        private void OpenFashionArticleCommandHandler(FashionSummaryItem fashionSummaryItem)
        {
            this.NavigateToFashionArticleAsync(fashionSummaryItem).ConfigureAwait(false);
        }

        private void OpenFashionArticleCommandHandler(ItemSwipedEventArgs swipedEventArgs)
        {
            // Swipes open details only on Android and only when the direction is up; every other
            // swipe is ignored.
            if (Device.RuntimePlatform == Device.Android && swipedEventArgs.Direction == ItemSwipeDirection.Up)
            {
                var fashionSummaryItem = swipedEventArgs.Item as FashionSummaryItem;
                if (fashionSummaryItem != null)
                {
                    this.NavigateToFashionArticleAsync(fashionSummaryItem).ConfigureAwait(false);
                }
            }
        }

        private string GetTrackUrl()
        {
            string trackUrl = string.Empty;
            var path = "/fashionworld/summary" + "/" + this.ContentId;
            var alternativeRoutes = new List<string> { "/fashionworld/summary", "/fashionworld" };
            // For ContentId "42", path is "/fashionworld/summary/42", and the two shorter routes
            // are passed as alternatives along with the title.
            trackUrl = FriendlyUrlsGoogleAnalyticsFacade.GetFriendUrlByRoutes(path, alternativeRoutes,  this.FashionSummaryPageItem.TitleContent);
            // if is the same, doesn't exists a friendly url for summary item
            if (trackUrl.Equals(path))
            {
                // When the facade returns the path itself, the title is appended, giving
                // "/fashionworld/summary/42/MyTitle" for title "MyTitle".
                trackUrl += "/" + this.FashionSummaryPageItem.TitleContent;
            }
            else if (!trackUrl.Contains("summary"))
            {
                // When the friendly URL has no "summary" segment, the title inside it is prefixed
                // with "summary/". For example, "/moda/MyTitle" becomes "/moda/summary/MyTitle".
                trackUrl = trackUrl.Replace(this.FashionSummaryPageItem.TitleContent, "summary" + "/" + this.FashionSummaryPageItem.TitleContent);
            }
            return trackUrl;
        }
    }
}
