/*
 * Backs a list of the users who follow a given user, with paging, search, refresh, profile
 * navigation and follow or unfollow actions. Each loaded follow record contributes its UserOrigin
 * as a list item. _followersOriginal holds every loaded user and Followers is what is shown. Extra
 * pages are appended to both lists, and search replaces Followers with a filtered copy in server
 * order. followersRequest holds the paging position, mirrored by pageIncrements. Initialize loads
 * the first page, and a shared IsBusy flag makes profile, follow and unfollow taps return without
 * acting while another runs.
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
    public class ISFollowersViewModel : ISBaseViewModel, IDisposable
    {
        #region Private members

        IFollowService followService = DependencyService.Get<IFollowService>();
        ISProfilePage profilePage;
        /// <summary>
        /// The user whose followers are listed; its FollowersCount is the total that load-more
        /// pages toward.
        /// </summary>
        readonly GecoUserItem gecoUserItem;
        readonly FollowersRequest followersRequest;
        /// <summary>
        /// Counts IncrementPage calls on followersRequest since its last Reset, so the page
        /// position can be replayed after a failed load-more.
        /// </summary>
        int pageIncrements;
        /// <summary>
        /// Set after any finished load attempt, including one that returned null, so Initialize
        /// loads only once; the refresh command still reloads.
        /// </summary>
        bool hasBeenInitialized;
        /// <summary>
        /// Every loaded follower in server order. Search reads it and never changes it.
        /// </summary>
        private ObservableCollection<GecoUserItem> _followersOriginal;
        #endregion

        #region Properties

        ObservableCollection<GecoUserItem> followers;
        public ObservableCollection<GecoUserItem> Followers { get { return followers; } set { SetProperty(ref followers, value); } }

        bool isRefreshing;
        public bool IsRefreshing { get { return isRefreshing; } set { SetProperty(ref isRefreshing, value); } }

        string searchText;
        /// <summary>
        /// Setting the text refilters Followers immediately after the value is stored.
        /// </summary>
        public string SearchText { get { return searchText; } set { SetProperty(ref searchText, value); SearchFollowers(); } }
        #endregion

        #region Commands

        public ICommand LoadMoreFollowersCommand { get; }
        public ICommand UserTappedCommand { get; }
        public ICommand FollowTappedCommand { get; }
        public ICommand UnFollowTappedCommand { get; }
        public ICommand RefreshCommand { get; }
        #endregion

        #region Constructor

        private ISFollowersViewModel()
        {
            LoadMoreFollowersCommand = new Command(LoadMoreFollowersCommandHandler);
            UserTappedCommand = new Command<GecoUserItem>(UserTappedCommandHandler);
            FollowTappedCommand = new Command<GecoUserItem>(FollowTappedCommandHandler);
            UnFollowTappedCommand = new Command<GecoUserItem>(UnFollowTappedCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
        }

        public ISFollowersViewModel(GecoUserItem gecoUserItem) : this()
        {
            this.gecoUserItem = gecoUserItem;
            followersRequest = new FollowersRequest(gecoUserItem.IdGecoUser);
        }
        #endregion

        #region Methods

        public void Initialize()
        {
            // The flag is only set when the load completes, so calling again before that starts a
            // second load.
            if (!hasBeenInitialized)
            {
                LoadFollowersAsync().ConfigureAwait(false);
            }
        }

        private async Task LoadFollowersAsync()
        {
            try
            {
                // Each load starts over from the first page, dropping any pages added by
                // load-more.
                followersRequest.Reset();
                pageIncrements = 0;
                var result = await followService.GetFollowersAsync(followersRequest);
                if (result != null)
                {
                    // Followers keeps the order the service returned; no reordering is applied
                    // here.
                    Followers = new ObservableCollection<GecoUserItem>(result.Select(f => new GecoUserItem(f.UserOrigin)));
                    // A separate copy, so later filtering of Followers leaves the full list
                    // intact.
                    _followersOriginal = new ObservableCollection<GecoUserItem>(Followers);
                }
                hasBeenInitialized = true;
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadMoreFollowersAsync()
        {
            try
            {
                // Pages stop once the shown count reaches FollowersCount. Before a successful
                // first load, Followers is null and nothing happens.
                if (Followers != null && Followers.Count < gecoUserItem.FollowersCount)
                {
                    followersRequest.IncrementPage();
                    pageIncrements++;
                    var result = await followService.GetFollowersAsync(followersRequest);
                    // A null result returns the request to the previous page so a later
                    // load-more asks for the same page again.
                    if (result == null)
                    {
                        pageIncrements--;
                        followersRequest.Reset();
                        // Trace: with pageIncrements at 1, a failing second load-more raises it to
                        // 2 and drops it back to 1. Reset plus one IncrementPage then restores the
                        // first load-more's position.
                        for (int i = 0; i < pageIncrements; i++)
                        {
                            followersRequest.IncrementPage();
                        }
                        return;
                    }
                    // Each new user is appended in place to both the shown list and the unfiltered
                    // list, after those already loaded.
                    foreach (var item in result?.Select(f => new GecoUserItem(f.UserOrigin)))
                    {
                        Followers.Add(item);
                        _followersOriginal.Add(item);
                    }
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
            // LoadFollowersAsync logs its own exceptions, so IsRefreshing always returns to false
            // here.
            await LoadFollowersAsync();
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
                    // A null reload leaves the item as it was, and the profile is still opened.
                    if (userItem != null && result != null)
                    {
                        userItem.Reload(result);
                    }

                    //2) Prepare navigation
                    if (profilePage == null)
                    {
                        // The page is built once and reused; only its BindingContext changes per
                        // tap.
                        profilePage = new ISProfilePage();
                    }

                    profilePage.BindingContext = new ISProfileViewModel(userItem, false);
                    await PushAsync(profilePage);

                    // Cleared here on success and in the catch block on failure; taps made while
                    // busy are ignored.
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                IsBusy = false;
            }
        }

        private async Task FollowGecoUserAsync(GecoUserItem userItem)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    // The item is marked before the request.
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
                    // The item is marked before the request; no reload follows an unfollow.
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

        private void SearchFollowers()
        {
            try
            {
                // A null or empty search shows a fresh copy of every loaded follower.
                if (string.IsNullOrEmpty(SearchText))
                {
                    Followers = new ObservableCollection<GecoUserItem>(_followersOriginal);
                }
                else
                {
                    // Case-insensitive substring match on FullName: "MAR" matches "Omar Diaz".
                    // Entries with an empty FullName are left out of any non-empty search.
                    var searchTextInvariant = SearchText.ToLowerInvariant();
                    var filteredCollection = _followersOriginal.Where(o =>
                        !string.IsNullOrEmpty(o.FullName) && o.FullName.ToLowerInvariant().Contains(searchTextInvariant));

                    Followers = new ObservableCollection<GecoUserItem>(filteredCollection);
                }
            }
            catch (Exception e)
            {
                // Search exceptions go to the console, not to log.
                Console.WriteLine(e.Message);
            }
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            // Disposes the shared profile page if one was created.
            profilePage?.Dispose();
        }
        #endregion

        #region Handlers

        private void LoadMoreFollowersCommandHandler()
        {
            // Started without awaiting; the async methods these handlers start log their own
            // exceptions.
            LoadMoreFollowersAsync().ConfigureAwait(false);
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
            // The unfollow happens only when the popup invokes the callback it was handed.
            ISPopupUtils.UnFollowUserPopup(Navigation, userItem, async () => await UnFollowGecoUserAsync(userItem));
        }

        private void RefreshCommandHandler()
        {
            RefreshFeedsAsync().ConfigureAwait(false);
        }
        #endregion
    }
}
