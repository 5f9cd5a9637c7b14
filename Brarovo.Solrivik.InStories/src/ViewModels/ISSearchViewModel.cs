/*
 * Runs a debounced search each time SearchText changes. Each change cancels the previous search,
 * waits 400 ms, then queries hashtags when the trimmed text passes IsHashtagText and people
 * otherwise. Results fill TagItems or SearchPeopleData, and ShowResults chooses which list or the
 * hint is visible. The paging state set by the first query (hashtagsRequest with hashtagsLastPage,
 * and peopleOffset) is reused by the load-more commands, which append to the same collections.
 * Tapping a result opens a profile or hashtag page, reusing one page instance of each kind.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.InStories.Service.Services;
using Brarovo.Solrivik.InStories.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// Searches people, or hashtags when the text starts with '#'. Each change of the text starts
    /// a new search after a short pause; an older search still running is dropped.
    /// </summary>
    public class ISSearchViewModel : ISBaseViewModel
    {
        /// <summary>
        /// When the text changes within this pause, for example while typing three letters quickly,
        /// the earlier delay is cancelled, so only the last text is queried.
        /// </summary>
        private const int SEARCH_DELAY_MILLISECONDS = 400;

        private readonly IGecoUserService gecoUserService = DependencyService.Get<IGecoUserService>();
        private readonly IHashtagService hashtagService = DependencyService.Get<IHashtagService>();

        /// <summary>
        /// Belongs to the latest search. Each text change cancels it and replaces it.
        /// </summary>
        private CancellationTokenSource searchCancellation;
        /// <summary>
        /// Kept so that LoadMoreTagsAsync requests further pages for the same term.
        /// </summary>
        private HashtagsSearchRequest hashtagsRequest;
        private bool hashtagsLastPage;
        /// <summary>
        /// Offset of the next people page. A new people search resets it to 0, and each page
        /// advances it by the page size.
        /// </summary>
        private int peopleOffset;
        /// <summary>
        /// Created on first use and then reused. Each navigation only sets a new BindingContext.
        /// </summary>
        private ISProfilePage profilePage;
        private ISHashtagPage hashtagPage;

        #region Properties
        private string searchText;
        private SearchPeopleDataItem searchPeopleData;
        private ObservableCollection<TagItem> tagItems;
        private bool infoVisible = true;
        private bool listHashtagsVisible;
        private bool listPeopleVisible;

        public string SearchText
        {
            get => searchText;
            set
            {
                // Searches only when the value really changes. The search is started without being
                // awaited.
                if (SetProperty(ref searchText, value))
                {
                    SearchAsync(value).ConfigureAwait(false);
                }
            }
        }

        public SearchPeopleDataItem SearchPeopleData
        {
            get => searchPeopleData;
            set => SetProperty(ref searchPeopleData, value);
        }

        public ObservableCollection<TagItem> TagItems
        {
            get => tagItems;
            set => SetProperty(ref tagItems, value);
        }

        /// <summary>
        /// The hint shows while nothing is searched or nothing was found.
        /// </summary>
        public bool InfoVisible
        {
            get => infoVisible;
            set => SetProperty(ref infoVisible, value);
        }

        public bool ListHashtagsVisible
        {
            get => listHashtagsVisible;
            set => SetProperty(ref listHashtagsVisible, value);
        }

        public bool ListPeopleVisible
        {
            get => listPeopleVisible;
            set => SetProperty(ref listPeopleVisible, value);
        }
        #endregion

        #region Commands
        public ICommand LoadMoreTagsCommand { get; }
        public ICommand LoadMorePersonsCommand { get; }
        public ICommand SearchItemCommand { get; }
        public ICommand SearchHashtagItemCommand { get; }
        #endregion

        public ISSearchViewModel()
        {
            LoadMoreTagsCommand = new Command(() => LoadMoreTagsAsync().ConfigureAwait(false));
            LoadMorePersonsCommand = new Command(() => LoadMorePeopleAsync().ConfigureAwait(false));
            SearchItemCommand = new Command<PersonItem>(person => NavigateToProfilePageAsync(person).ConfigureAwait(false));
            SearchHashtagItemCommand = new Command<TagItem>(tag => NavigateToHashtagPageAsync(tag).ConfigureAwait(false));
        }

        private async Task SearchAsync(string text)
        {
            // Cancelling makes the older search's Task.Delay throw OperationCanceledException,
            // which the empty catch below swallows.
            searchCancellation?.Cancel();
            // Kept in a local so the checks after each await test this search's token even after
            // the field holds a newer one.
            var cancellation = new CancellationTokenSource();
            searchCancellation = cancellation;

            try
            {
                await Task.Delay(SEARCH_DELAY_MILLISECONDS, cancellation.Token);

                string term = text?.Trim();
                // Empty text, or a lone #, hides both lists and shows the hint. The old items stay
                // in the collections but are hidden.
                if (string.IsNullOrEmpty(term) || term == "#")
                {
                    ShowResults(false, false);
                    return;
                }

                if (term.IsHashtagText())
                {
                    // Replaces the request used for paging, so later pages follow the newest term.
                    hashtagsRequest = new HashtagsSearchRequest(term.RemoveHashtag(), GenericUtils.GetPageSize());
                    var tags = await hashtagService.GetTagsSearchAsync(hashtagsRequest, true, cancellation.Token);
                    // A newer search may have started during the call. Its results must not be
                    // overwritten by these older ones, so they are dropped.
                    if (cancellation.IsCancellationRequested)
                        return;

                    TagItems = new ObservableCollection<TagItem>((tags ?? new Tag[0]).Select(t => new TagItem(t)));
                    // When fewer tags come back than the request's Count, this is the last page.
                    // For example, with a Count of 20, 12 tags mean no more pages, while 20 allow
                    // another request.
                    hashtagsLastPage = (tags?.Count ?? 0) < hashtagsRequest.Count;
                    ShowResults(true, false);
                }
                else
                {
                    peopleOffset = 0;
                    int count = GenericUtils.GetPageSize();
                    // This call gets no token. A search that was superseded meanwhile is caught
                    // only by the check after it returns.
                    var users = await gecoUserService.GetGecoUsersAsync(new GecoUsersRequest(count, peopleOffset, term), true);
                    if (cancellation.IsCancellationRequested)
                        return;

                    var people = new SearchPeopleDataItem();
                    people.AddPeople(users, count);
                    // Advances by the requested count, not by the number of users returned.
                    peopleOffset += count;
                    // A new object replaces the old one, and LoadMorePeopleAsync appends its pages
                    // to this one.
                    SearchPeopleData = people;
                    ShowResults(false, true);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private void ShowResults(bool hashtags, bool people)
        {
            // A list is visible only when its kind was searched and it has items. A hashtag search
            // with zero tags leaves both lists hidden and the hint visible.
            ListHashtagsVisible = hashtags && TagItems?.Count > 0;
            // A null SearchPeopleData makes the comparison false.
            ListPeopleVisible = people && SearchPeopleData?.PeopleDataItems.Count > 0;
            InfoVisible = !ListHashtagsVisible && !ListPeopleVisible;
        }

        private async Task LoadMoreTagsAsync()
        {
            try
            {
                // IsBusy is shared with profile navigation, so a load-more request arriving during
                // either is skipped.
                if (hashtagsRequest == null || hashtagsLastPage || IsBusy)
                    return;

                IsBusy = true;
                // Moves the same request to its next page, so the term and Count stay those of the
                // last hashtag search.
                hashtagsRequest.IncrementPage();
                var tags = await hashtagService.GetTagsSearchAsync(hashtagsRequest, true);
                // A null result adds nothing and then counts as the last page.
                foreach (Tag tag in tags ?? new Tag[0])
                {
                    TagItems.Add(new TagItem(tag));
                }
                hashtagsLastPage = (tags?.Count ?? 0) < hashtagsRequest.Count;
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task LoadMorePeopleAsync()
        {
            try
            {
                if (SearchPeopleData == null || SearchPeopleData.IsLastPage || IsBusy)
                    return;

                IsBusy = true;
                int count = GenericUtils.GetPageSize();
                // The term is read again from SearchText at this moment, trimmed, with the stored
                // offset.
                var users = await gecoUserService.GetGecoUsersAsync(new GecoUsersRequest(count, peopleOffset, SearchText?.Trim()), true);
                // The users and the requested count are handed to the same SearchPeopleData that
                // the first search created.
                SearchPeopleData.AddPeople(users, count);
                peopleOffset += count;
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task NavigateToProfilePageAsync(PersonItem person)
        {
            try
            {
                if (person == null || IsBusy)
                    return;

                IsBusy = true;
                GecoUserItem userItem = person.GecoUserItem;
                // Fetches the user again and merges the result into the item before deciding where
                // to go.
                var gecoUser = await gecoUserService.GetGecoUserAsync(new GecoUserRequest(userItem.IdGecoUser), true);
                userItem.Reload(gecoUser);

                // Only users with an activated site get the profile page. The others get a popup.
                if (userItem.IsSiteActivated)
                {
                    if (profilePage == null)
                    {
                        profilePage = new ISProfilePage();
                    }
                    // A fresh view model on the reused page, so the page shows this user rather
                    // than the previous one.
                    profilePage.BindingContext = new ISProfileViewModel(userItem, false);
                    await PushAsync(profilePage);
                }
                else
                {
                    ISPopupUtils.UserNoAccountPopup(Navigation);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                // Reset in finally, so a failed lookup does not block later taps or load-more
                // requests.
                IsBusy = false;
            }
        }

        private async Task NavigateToHashtagPageAsync(TagItem tagItem)
        {
            try
            {
                if (tagItem == null)
                    return;

                if (hashtagPage == null)
                {
                    hashtagPage = new ISHashtagPage();
                }
                // A fresh view model on the reused page for the tapped tag.
                hashtagPage.BindingContext = new ISHashtagViewModel(tagItem);
                await PushAsync(hashtagPage);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
    }
}
