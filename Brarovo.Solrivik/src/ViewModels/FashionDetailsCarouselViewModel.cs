/*
 * Drives a swipeable carousel of fashion detail pages of one detail type, starting from a single
 * detail or from a list with a starting item. As the user lands on a page, the current page's data
 * is loaded and tracked as a page view. The next page's data is preloaded, and another page of
 * items is fetched from IFashionService when the user reaches the last item. The shared IsBusy
 * flag keeps these loads from overlapping. Comments and answers are sent through the current page,
 * and the isSubmittingComment flag allows only one send at a time.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Factory;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Brarovo.Solrivik.ViewModels
{
    public class FashionDetailsCarouselViewModel : BaseViewModel
    {
        private readonly IFashionService fashionService = DependencyService.Get<IFashionService>();

        /// <summary>
        /// Paging request for the detail type, created by the factory; each fetch moves it to the
        /// current item count.
        /// </summary>
        private FashionDetailsPaginatedRequest fashionRequest;
        private bool isSubmittingComment;
        private string commentText;
        private string userImage;
        private int detailsPosition;
        private ObservableCollection<FashionDetailViewModel> fashionDetails;
        private bool canSwipeBetweenDetails;
        /// <summary>
        /// Position that last went through LoadNextDetailCommandHandler; starting at -1 lets the
        /// first call, at position 0, proceed.
        /// </summary>
        private int lastPositionRaised = -1;

        public string FriendlyUrl { get; set; }

        /// <summary>
        /// ElementAtOrDefault gives null when DetailsPosition is outside the list, for example -1.
        /// </summary>
        public FashionDetailViewModel CurrentFashionDetail => FashionDetails?.ElementAtOrDefault(DetailsPosition);
        public FashionDetailType DetailType { get; }
        public ICommand SendCommentCommand { get; set; }
        public ICommand LoadNextDetailCommand { get; set; }
		
        public string CommentText { get => commentText; set => SetProperty(ref commentText, value); }
        public string UserImage { get => userImage; set => SetProperty(ref userImage, value); }
        public int DetailsPosition { get => detailsPosition; set => SetProperty(ref detailsPosition, value); }
        public ObservableCollection<FashionDetailViewModel> FashionDetails { get => fashionDetails; set => SetProperty(ref fashionDetails, value); }
        public bool CanSwipeBetweenDetails { get => canSwipeBetweenDetails; set => SetProperty(ref canSwipeBetweenDetails, value); }

        /// <summary>
        /// Shared setup for both public constructors: it stores the URL and the swipe flag, creates
        /// the commands, and builds UserImage from the stored login user's photo URL, passing null
        /// on when no user is stored.
        /// </summary>
        private FashionDetailsCarouselViewModel(string friendlyUrl, bool canSwipeBetweenDetails = false)
        {
            FriendlyUrl = friendlyUrl;
            CanSwipeBetweenDetails = canSwipeBetweenDetails;

            SendCommentCommand = new Command(SendCommentCommandHandler);
            LoadNextDetailCommand = new Command(LoadNextDetailCommandHandler);
			
            var user = PreferencesServiceFacade.GetKey<User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA);
            UserImage = RouterUtils.GetUrlImageProfile(user?.UrlFoto);
        }

        public FashionDetailsCarouselViewModel(FashionDetailBase fashionDetail, string friendlyUrl, bool canSwipeBetweenDetails = false) : this(friendlyUrl, canSwipeBetweenDetails)
        {
            DetailType = fashionDetail.DetailType;
            fashionRequest = FashionFactory.CreateFashionDetailsPaginatedRequest(fashionDetail.DetailType);
            FashionDetails = new ObservableCollection<FashionDetailViewModel> { new FashionDetailViewModel(fashionDetail, FriendlyUrl) };
        }

        /// <summary>
        /// The list must be non-empty, because the type of its first item sets DetailType and the
        /// paging request.
        /// </summary>
        public FashionDetailsCarouselViewModel(IList<FashionDetailBase> fashionDetails, FashionDetailBase initialFashionDetail, string friendlyUrl, bool canSwipeBetweenDetails = false) : this(friendlyUrl, canSwipeBetweenDetails)
        {
            DetailType = fashionDetails.FirstOrDefault().DetailType;
            fashionRequest = FashionFactory.CreateFashionDetailsPaginatedRequest(fashionDetails.FirstOrDefault().DetailType);
            var fdList = new List<FashionDetailViewModel>();
            fashionDetails.ForEach(fd =>
            {
                fdList.Add(new FashionDetailViewModel(fd, FriendlyUrl));
            });
            FashionDetails = new ObservableCollection<FashionDetailViewModel>(fdList);
            // IndexOf gives -1 when the initial item is not in the list, which leaves
            // CurrentFashionDetail null.
            DetailsPosition = fashionDetails.IndexOf(initialFashionDetail);
        }

        public async Task InitializeAsync()
        {
            // Loads the item at DetailsPosition, or the first item when that position is outside
            // the list; the view is tracked only when swiping is off, since swiping triggers its
            // own tracking through LoadNextDetailCommand.
            await FullLoadAsync(CurrentFashionDetail ?? FashionDetails?.FirstOrDefault(), !CanSwipeBetweenDetails);
        }

        /// <summary>
        /// Returns the created comment, or null when a send is already running, the text is blank
        /// or the send throws; the text is cleared only after a successful send.
        /// </summary>
        public async Task<ICommentRow> SendCommentAsync()
        {
            // This check sits outside the try, because an early return inside it would run the
            // finally block and clear the flag of the send still in progress.
            if (isSubmittingComment)
                return null;

            try
            {
                if (!string.IsNullOrWhiteSpace(CommentText) && !isSubmittingComment)
                {
                    isSubmittingComment = true;
                    ICommentRow comment = await CurrentFashionDetail.SendCommentAsync(CommentText);
                    CommentText = string.Empty;
                    return comment;
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                isSubmittingComment = false;
            }
			
            return null;
        }

        /// <summary>
        /// Posts CommentText as an answer to the given comment id, with the same single-send guard
        /// and clearing rules as SendCommentAsync.
        /// </summary>
        public async Task<ICommentRow> SendAnswerAsync(string commentId)
        {
            if (isSubmittingComment)
                return null;

            try
            {
                if (string.IsNullOrWhiteSpace(CommentText) || isSubmittingComment || string.IsNullOrEmpty(commentId))
                    return null;

                isSubmittingComment = true;
                ICommentRow comment = await CurrentFashionDetail.SendAnswerAsync(commentId, CommentText);
                CommentText = string.Empty;
                return comment;
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                isSubmittingComment = false;
            }

            return null;
        }

        /// <summary>
        /// True only when the current page exists, its item allows comments and its data has
        /// finished loading.
        /// </summary>
        public bool CommentsAreEnabled()
        {
            var comentariosActivos = CurrentFashionDetail?.DetailItem?.IsCommentEnabled == true;
            return comentariosActivos && (CurrentFashionDetail?.DataLoaded ?? false);
        }

        /// <summary>
        /// Loads the given page only if its data is not loaded yet, so revisiting a page costs
        /// nothing. Tracking reports CurrentFashionDetail rather than the page passed in, and
        /// nothing is tracked when the position is outside the list.
        /// </summary>
        private async Task FullLoadAsync(FashionDetailViewModel detailCarouselViewModel, bool track = true)
        {
            try
            {
                if (detailCarouselViewModel != null && !detailCarouselViewModel.DataLoaded)
                {
                    await detailCarouselViewModel.LoadDataAsync();
                }

                if (track && CurrentFashionDetail != null)
                {
                    GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(CurrentFashionDetail.GetTrackUrl(), CurrentFashionDetail.DetailItem?.TitleContent));
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Fetches the next page of items only when the user is on the last item, and appends the
        /// new page views to FashionDetails.
        /// </summary>
        private async Task LoadNextDetailsAsync()
        {
            try
            {
                if (CanLoadNextDetail())
                {
                    IsBusy = true;
                    // The current count moves the request past every item already shown; with 5
                    // items it asks for items after those 5.
                    fashionRequest.Next(FashionDetails.Count);
                    var fashionContentPage = await fashionService.GetFashionContentPageAsync(fashionRequest);
                    if (fashionContentPage != null && fashionContentPage.Content.IsNotNullOrEmpty())
                    {
                        fashionContentPage.Content.Select(c => FashionFactory.CreateFashionDetailViewModel(c, DetailType, FriendlyUrl)).ForEach(vm => FashionDetails.Add(vm));
                    }
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Example: with 5 items, only position 4 qualifies, and only while no other load holds
        /// IsBusy.
        /// </summary>
        private bool CanLoadNextDetail()
        {
            return FashionDetails.IsNotNullOrEmpty() && DetailsPosition == FashionDetails.Count() - 1 && !IsBusy;
        }

        /// <summary>
        /// Preloads the data of the item after the current one, without tracking, so it is ready
        /// before the user swipes to it.
        /// </summary>
        private async Task FullLoadNextDetailAsync()
        {
            try
            {
                if (CanFullLoadNextDetail())
                {
                    var next = FashionDetails.ElementAtOrDefault(DetailsPosition + 1);
                    IsBusy = true;
                    await FullLoadAsync(next, false);
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                IsBusy = false;
            }
        }

        private bool CanFullLoadNextDetail()
        {
            // Example: at position 2 of 5 items the item at index 3 is preloaded, while at
            // position 4 there is no next item.
            return FashionDetails.IsNotNullOrEmpty() && DetailsPosition + 1 < FashionDetails.Count() && !IsBusy;
        }

        private void SendCommentCommandHandler()
        {
            SendCommentAsync().ConfigureAwait(false);
        }

        private void LoadNextDetailCommandHandler()
        {
            // Ignores repeated calls for the same position, such as several notifications from one
            // swipe, and calls made while swiping is off.
            if (!CanSwipeBetweenDetails || DetailsPosition == lastPositionRaised || CurrentFashionDetail == null)
                return;

            lastPositionRaised = DetailsPosition;

            // Exactly one page is marked as current after this loop.
            FashionDetails.ForEach(f => f.IsCurrentElement = false);
            CurrentFashionDetail.IsCurrentElement = true;

            // The order matters: new items are appended first, so when the user is on the last
            // item the preload step finds a next item. The current page is then loaded and
            // tracked, and the preload runs last. Each step sees IsBusy already reset by the one
            // before it, and the handler returns before any of them finish.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await LoadNextDetailsAsync();
                await FullLoadAsync(CurrentFashionDetail);
                await FullLoadNextDetailAsync();
            });
        }
    }
}
