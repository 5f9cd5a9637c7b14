/*
 * Backs a list of the users that a given user follows, with paging, search, refresh, profile
 * navigation and follow or unfollow actions. _followedOriginal keeps every loaded user, and
 * Followed is the list shown. Followed is rebuilt from the loaded list on each search change and
 * after each extra page, and every rebuild puts users whose UserName starts with "ch_" first.
 * followedRequest carries the paging position, and pageIncrements mirrors it. Initialize loads the
 * first page. A shared IsBusy flag makes profile, follow and unfollow taps return without acting
 * while another of them runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.InStories.Service.Services;
using Brarovo.Solrivik.InStories.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    public class ISFollowedViewModel : ISBaseViewModel, IDisposable
    {
        #region Private members

        IFollowService followService = DependencyService.Get<IFollowService>();
        ISProfilePage profilePage;
        /// <summary>
        /// The user whose follows are listed; its FollowsCount is the total that load-more pages
        /// toward.
        /// </summary>
        readonly GecoUserItem gecoUserItem;
        readonly FollowedRequest followedRequest;
        /// <summary>
        /// Counts the IncrementPage calls made on followedRequest since its last Reset, so the page
        /// position can be rebuilt after a failed load-more.
        /// </summary>
        int pageIncrements;
        /// <summary>
        /// Set once a load attempt finishes, even when it returned null, so Initialize does not
        /// load again; the refresh command reloads regardless.
        /// </summary>
        bool hasBeenInitialized;
        /// <summary>
        /// Unfiltered list of all loaded users. Search builds filtered, reordered copies of it and
        /// leaves it unchanged.
        /// </summary>
        private ObservableCollection<GecoUserItem> _followedOriginal;
        #endregion

        #region Properties

        ObservableCollection<GecoUserItem> followed;
        public ObservableCollection<GecoUserItem> Followed { get { return followed; } set { SetProperty(ref followed, value); } }

        bool isRefreshing;
        public bool IsRefreshing { get { return isRefreshing; } set { SetProperty(ref isRefreshing, value); } }

        string searchText;
        /// <summary>
        /// Each assignment refilters Followed right away, after SetProperty has stored the new
        /// text.
        /// </summary>
        public string SearchText { get { return searchText; } set { SetProperty(ref searchText, value); SearchFollowed(); } }
        #endregion

        #region Commands

        public ICommand LoadMoreFollowedCommand { get; }
        public ICommand UserTappedCommand { get; }
        public ICommand FollowTappedCommand { get; }
        public ICommand UnFollowTappedCommand { get; }
        public ICommand RefreshCommand { get; }
        #endregion

        #region Constructor

        private ISFollowedViewModel()
        {
            LoadMoreFollowedCommand = new Command(LoadMoreFollowedCommandHandler);
            UserTappedCommand = new Command<GecoUserItem>(UserTappedCommandHandler);
            FollowTappedCommand = new Command<GecoUserItem>(FollowTappedCommandHandler);
            UnFollowTappedCommand = new Command<GecoUserItem>(UnFollowTappedCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
        }

        public ISFollowedViewModel(GecoUserItem gecoUserItem) : this()
        {
            this.gecoUserItem = gecoUserItem;
            followedRequest = new FollowedRequest(gecoUserItem.IdGecoUser);
        }
        #endregion

        #region Methods

        public void Initialize()
        {
            // The flag is set only when the load finishes, so a second call before then starts
            // another load.
            if (!hasBeenInitialized)
            {
                LoadFollowedAsync().ConfigureAwait(false);
            }
        }

        private async Task LoadFollowedAsync()
        {
            try
            {
                // A load always restarts from the first page and discards any load-more position.
                followedRequest.Reset();
                pageIncrements = 0;
                var result = await followService.GetFollowedAsync(followedRequest);
                if (result != null)
                {
                    // OrderByDescending on a bool puts true first, so names starting with "ch_"
                    // lead. Because the sort is stable, server order is kept within each group:
                    // ana, ch_bo, cid becomes ch_bo, ana, cid.
                    Followed = new ObservableCollection<GecoUserItem>(result.Select(f => new GecoUserItem(f.UserDestination)).ToList().OrderByDescending(x => x.UserName.StartsWith("ch_")));
                    // The unfiltered copy is taken from the already sorted list.
                    _followedOriginal = new ObservableCollection<GecoUserItem>(Followed);
                }
                hasBeenInitialized = true;
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadMoreFollowedAsync()
        {
            try
            {
                // Stops once the shown count reaches the user's FollowsCount. Nothing happens
                // while Followed is still null before the first successful load.
                if (Followed != null && Followed.Count < gecoUserItem.FollowsCount)
                {
                    followedRequest.IncrementPage();
                    pageIncrements++;
                    var result = await followService.GetFollowedAsync(followedRequest);
                    // A null result returns the request to the previous page so a later
                    // load-more asks for the same page again.
                    if (result == null)
                    {
                        pageIncrements--;
                        followedRequest.Reset();
                        // Trace: after two good load-mores, pageIncrements is 2. A third load-more
                        // raises it to 3 and fails, so it drops back to 2. Reset plus two
                        // IncrementPage calls then leaves the request where the second load-more
                        // left it.
                        for (int i = 0; i < pageIncrements; i++)
                        {
                            followedRequest.IncrementPage();
                        }
                        return;
                    }
                    foreach (var item in result?.Select(f => new GecoUserItem(f.UserDestination)))
                    {
                        Followed.Add(item);
                        _followedOriginal.Add(item);
                    }
                    // The new users were added to both lists. Followed is then rebuilt from the
                    // full unfiltered list, so the "ch_" users stay first across all loaded pages.
                    Followed = new ObservableCollection<GecoUserItem>(_followedOriginal.OrderByDescending(x => x.UserName.StartsWith("ch_")));
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task RefreshFeedsAsync()
        {
            IsRefreshing = true;
            // LoadFollowedAsync catches its own exceptions, so IsRefreshing is cleared after a
            // failed load too.
            await LoadFollowedAsync();
            IsRefreshing = false;
        }

        private async Task NavigateToProfilePageAsync(GecoUserItem userItem)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;

                    //1) Load gecousermodel data
                    var result = await DependencyService.Get<IGecoUserService>().GetGecoUserAsync(new GecoUserRequest(userItem.IdGecoUser), true);
                    // When the reload returns null, the item keeps its current data and navigation
                    // still goes ahead.
                    if (userItem != null && result != null)
                    {
                        userItem.Reload(result);
                    }

                    //2) Prepare navigation
                    if (profilePage == null)
                    {
                        // One profile page is created and reused; each tap gives it a new
                        // ISProfileViewModel for the tapped user.
                        profilePage = new ISProfilePage();
                    }

                    profilePage.BindingContext = new ISProfileViewModel(userItem, false);
                    await PushAsync(profilePage);

                    // IsBusy is cleared here on success and in the catch block on failure; a tap
                    // made while busy returns without doing anything.
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                log.WriteLine(ex);
            }
        }

        private async Task FollowGecoUserAsync(GecoUserItem userItem)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    // The item is marked as requested before any server call is made.
                    userItem.FollowingRequestSent();
                    await followService.FollowAsync(new FollowRequest(userItem.IdGecoUser));
                    // As on the profile: the real state (following, or pending for a private user)
                    // comes back from the reload, once the server has applied the follow.
                    await TaskUtils.WaitForServerUpdatesData();
                    userItem.Reload(await DependencyService.Get<IGecoUserService>().GetGecoUserAsync(new GecoUserRequest(userItem.IdGecoUser), true));
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                log.WriteLine(ex);
            }
        }

        private async Task UnFollowGecoUserAsync(GecoUserItem userItem)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    // Unlike following, there is no wait or reload afterward, so the item's state
                    // is only what UnFollowingRequestSent set.
                    userItem.UnFollowingRequestSent();
                    await followService.UnFollowAsync(new UnFollowRequest(userItem.IdGecoUser));
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                log.WriteLine(ex);
            }
        }

        private void SearchFollowed()
        {
            try
            {
                // An empty search shows every loaded user again, in "ch_"-first order.
                if (string.IsNullOrEmpty(SearchText))
                {
                    Followed = new ObservableCollection<GecoUserItem>(_followedOriginal.OrderByDescending(x => x.UserName.StartsWith("ch_")));
                }
                else
                {
                    // Matching is a case-insensitive substring test on FullName: "Ann" becomes
                    // "ann" and matches "Joanna Lee". Users with an empty FullName never match a
                    // non-empty search.
                    var searchTextInvariant = SearchText.ToLowerInvariant();
                    var filteredCollection = _followedOriginal.Where(o =>
                        !string.IsNullOrEmpty(o.FullName) && o.FullName.ToLowerInvariant().Contains(searchTextInvariant));

                    Followed = new ObservableCollection<GecoUserItem>(filteredCollection.OrderByDescending(x => x.UserName.StartsWith("ch_")));
                }
            }
            catch (Exception e)
            {
                // Search exceptions are written to the console, not to log.
                Console.WriteLine(e.Message);
            }
        }
        #endregion

        #region Dispose

        public void Dispose()
        {
            // Disposes the reused profile page only if one was ever created.
            profilePage?.Dispose();
        }
        #endregion

        #region Handlers

        private void LoadMoreFollowedCommandHandler()
        {
            // The task is started and not awaited; the async work each handler starts catches and
            // logs its own exceptions.
            LoadMoreFollowedAsync().ConfigureAwait(false);
        }

        private void UserTappedCommandHandler(GecoUserItem userItem)
        {
            NavigateToProfilePageAsync(userItem).ConfigureAwait(false);
        }

        private void FollowTappedCommandHandler(GecoUserItem userItem)
        {
            FollowGecoUserAsync(userItem).ConfigureAwait(false);
        }

        private void UnFollowTappedCommandHandler(GecoUserItem userItem)
        {
            // The unfollow runs only through the callback handed to the popup, never directly from
            // the tap.
            ISPopupUtils.UnFollowUserPopup(Navigation, userItem, async () => await UnFollowGecoUserAsync(userItem));
        }

        private void RefreshCommandHandler()
        {
            RefreshFeedsAsync().ConfigureAwait(false);
        }
        #endregion
    }
}
