/*
 * Shows the user's notification inbox as a list that grows page by page. A fetch, first or later,
 * runs only when the device-registration preference key exists. It asks the notification service
 * for the page named by lastPage, stores the next page token and appends the rows. A refresh
 * clears the rows and the token and fetches again from the start; marking a notification read or
 * removing one ends with that refresh. Another page is requested when the row ten places from the
 * end comes into view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Utils;
using PushManager.Data;

namespace Brarovo.Solrivik.ViewModels
{
    public class NotificationsListViewModel : BaseViewModel
    {
        #region Properties

        RangeEnabledObservableCollection<InetNotificationItem> notificationRows;
        public RangeEnabledObservableCollection<InetNotificationItem> NotificationRows
        {
            get => notificationRows;
            set => SetProperty(ref notificationRows, value);
        }

        bool isRefreshing;
        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        bool noResults;
        public bool NoResults
        {
            get => noResults;
            set => SetProperty(ref noResults, value);
        }

        INotificationService notificationService = Xamarin.Forms.DependencyService.Get<INotificationService>();
        /// <summary>
        /// Page token for the next fetch. Empty means start from the first page; a null or empty
        /// token after a fetch stops further scroll-triggered loads.
        /// </summary>
        string lastPage = string.Empty;
        public ICommand RefreshCommand { get; }
        public ICommand DeleteNotificationCommand { get; }
        public ICommand OnItemAppearingCommand { get; }

        #endregion

        #region Constructor

        // Initialization
        public NotificationsListViewModel() : base(null)
        {
            this.NotificationRows = new RangeEnabledObservableCollection<InetNotificationItem>();

            this.RefreshCommand = new Xamarin.Forms.Command(this.RefreshCommandHandler);
            this.DeleteNotificationCommand = new Xamarin.Forms.Command<string>(this.DeleteNotificationCommandHandler);
            this.OnItemAppearingCommand = new Xamarin.Forms.Command<object>(this.OnItemAppearingCommandHandler);
        }

        #endregion

        #region Public methods

        public async Task GetNotificationsAsync()
        {
            // Without the device-registration key nothing is fetched, and NoResults keeps its
            // previous value.
            if (PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE))
            {
                try
                {
                    var inbox = await notificationService.GetNotificationsAsync(lastPage, true);

                    // The token is saved before the rows are added, so the next scroll-triggered
                    // load asks for the following page.
                    lastPage = inbox.nextPage;
                    var notifications = inbox.notifications.Select(a => new InetNotificationItem(a));
                    NotificationRows.AddRange(notifications);
                    // NoResults is worked out from the total row count, not from this page, so
                    // once rows exist an empty later page leaves it false.
                    NoResults = NotificationRows.Count <= 0;
                }
                catch (LiferayException lfex)
                {
                    // Any failure shows the empty state even if earlier pages are still listed.
                    // The error is tracked with the method name and the exception type name.
                    NoResults = true;
                    Tracker.TrackError(new ErrorTrace(lfex, new Dictionary<string, string>
                    {
                        {nameof(GetNotificationsAsync), nameof(LiferayException) }
                    }));
                }
                catch (System.Exception ex)
                {
                    NoResults = true;
                    Tracker.TrackError(new ErrorTrace(ex, new Dictionary<string, string>
                    {
                        {nameof(GetNotificationsAsync), nameof(Exception) }
                    }));
                }
            }
        }

        public async Task SetNotificationReadAsync(string notificationKey)
        {
            // The service returns a bool. When it is true, the app-level notification check runs
            // before the list reloads.
            var remote = await notificationService.SetNotificationReadAsync(notificationKey);
            if (remote)
            {
                await RemoteNotificationUtils.CheckNotificationsAsync();
            }
            // Reloads the whole list from the first page so the changed notification shows its new
            // state.
            RefreshCommand.Execute(null);
        }

        public async Task RemoveNotificationAsync(string notificationKey)
        {
            var remote = await notificationService.RemoveNotificationAsync(notificationKey);
            if (remote)
            {
                await RemoteNotificationUtils.CheckNotificationsAsync();
            }
            RefreshCommand.Execute(null);
        }

        #endregion

        #region Commands Handlers

        public void RefreshCommandHandler()
        {
            RefreshCommandHandlerAsync().ConfigureAwait(false);
        }

        public async Task RefreshCommandHandlerAsync()
        {
            try
            {
                IsRefreshing = true;
                // Rows and token are reset before fetching, so the refresh restarts at the first
                // page instead of appending after the current last page.
                NotificationRows.Clear();
                lastPage = string.Empty;
                await GetNotificationsAsync();
            }
            finally
            {
                // The finally block clears the refreshing flag even if the fetch throws.
                IsRefreshing = false;
            }
        }

        public void DeleteNotificationCommandHandler(string key)
        {
            // Started without awaiting, so the command returns before the removal and the reload
            // finish.
            RemoveNotificationAsync(key).ConfigureAwait(false);
        }

        void OnItemAppearingCommandHandler(object element)
        {
            // Picks the row ten places from the end as the load trigger; with 25 rows that is
            // index 15. With fewer than ten rows the index is negative, ElementAtOrDefault returns
            // null and no appearing row matches, so scrolling loads nothing more.
            var firstVisible = NotificationRows.ElementAtOrDefault(NotificationRows.Count - 10);
            // The match is by reference to the trigger row, and a load starts only while a
            // next-page token exists.
            if (element == firstVisible && !string.IsNullOrEmpty(lastPage))
            {
                LoadMoreNotificationsAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Follows the same steps as GetNotificationsAsync but clears nothing first. Its tracked
        /// errors are also keyed under GetNotificationsAsync's name.
        /// </summary>
        public async Task LoadMoreNotificationsAsync()
        {
            if (PreferencesServiceFacade.ContainsKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.REGISTER_DEVICE))
            {
                try
                {
                    var inbox = await notificationService.GetNotificationsAsync(lastPage, true);

                    lastPage = inbox.nextPage;
                    var notifications = inbox.notifications.Select(a => new InetNotificationItem(a));
                    NotificationRows.AddRange(notifications);
                    NoResults = NotificationRows.Count <= 0;
                }
                catch (LiferayException lfex)
                {
                    NoResults = true;
                    Tracker.TrackError(new ErrorTrace(lfex, new Dictionary<string, string>
                    {
                        {nameof(GetNotificationsAsync), nameof(LiferayException) }
                    }));
                }
                catch (System.Exception ex)
                {
                    NoResults = true;
                    Tracker.TrackError(new ErrorTrace(ex, new Dictionary<string, string>
                    {
                        {nameof(GetNotificationsAsync), nameof(Exception) }
                    }));
                }
            }
        }
        #endregion
    }
}
