/*
 * Loads the requests made for one activity's advertisement and lets the user approve or reject
 * each one. The constructor that takes an ActivityItem stores it and starts Init, which builds the
 * paging state and fills RequestResults from the advertisement service. ItemAppearingCommand
 * advances that same paging state and calls LoadMore to append later pages. The accept and reject
 * commands send the decision to the service, copy the returned status flags onto the listed item
 * and adjust the activity's AvailableVacancies and Assistants counts. IsBusy lets only one approve
 * or reject run at a time.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.WeShare.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
	public class WSMyAreaRequestListViewModel : WSBaseViewModel
	{
		#region Bound Properties

		bool isRefreshing;
		public bool IsRefreshing
		{
			get { return this.isRefreshing; }
			set { SetProperty(ref isRefreshing, value); }
		}

		/// <summary>
		/// Total count reported by the service, which ItemAppearingCommandHandler uses to stop
		/// paging once every item is loaded.
		/// </summary>
		private int totalResultsNumber;
		public int TotalResultsNumber
		{
			get
			{
				return totalResultsNumber;
			}
			set
			{
				SetProperty(ref totalResultsNumber, value, nameof(TotalResultsNumber));
			}
		}

		RangeEnabledObservableCollection<MyAreaRequestItem> requestResults;
		public RangeEnabledObservableCollection<MyAreaRequestItem> RequestResults
		{
			get { return requestResults; }
			set { SetProperty(ref requestResults, value); }
		}

		/// <summary>
		/// Init sets this to true when at least one request was loaded and never sets it back to
		/// false.
		/// </summary>
		bool isRequested;
		public bool IsRequested
		{
			get { return isRequested; }
			set { SetProperty(ref isRequested, value); }
		}

        #endregion Bound Properties

        #region Commands

        public ICommand OnRefreshCommand { get; }

		public ICommand ItemAppearingCommand { get; }

        public ICommand OnDissmissClickCommand { get; }

		public ICommand OnActivityAcceptClickCommand { get; }

		public ICommand OnActivityRejectClickCommand { get; }

		#endregion Commands

		#region Private vars

		/// <summary>
		/// Activity whose requests are listed. Init reads its AdvertisementId, so it must be set
		/// before Init runs, and approve or reject change its vacancy and attendee counts in place.
		/// </summary>
		private ActivityItem selectedActivityItem;

		/// <summary>
		/// Filter and page request shared by Init and LoadMore. Init replaces it on each call, and
		/// ItemAppearingCommandHandler increments its page before each LoadMore.
		/// </summary>
		private AdvertisementsPaging advertisementsPaging;

		private IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();

        #endregion Private vars

        #region Constructors

        public WSMyAreaRequestListViewModel()
        {
            OnRefreshCommand = new Command(OnRefreshCommandHandler);
			ItemAppearingCommand = new Command<MyAreaRequestItem>(ItemAppearingCommandHandler);
			OnDissmissClickCommand = new Command(OnDissmissClickCommandHandler);
			OnActivityAcceptClickCommand = new Command<MyAreaRequestItem>(OnActivityAcceptClickCommandHandler);
			OnActivityRejectClickCommand = new Command<MyAreaRequestItem>(OnActivityRejectClickCommandHandler);
        }

		public WSMyAreaRequestListViewModel(ActivityItem item) : this()
		{
			selectedActivityItem = item;
			// Started without awaiting, so the constructor returns before the list is filled.
			Init().ConfigureAwait(false);
		}

		#endregion Constructors

		#region Private Methods

		public async Task Init()
		{
			var filter = new AdvertisementFilter();
			filter.AdvertisementId = selectedActivityItem.AdvertisementId;

			this.advertisementsPaging = new AdvertisementsPaging
			{
				Filter = filter,
				PageRequest = new AdvertisementPageRequest()
			};

			var result = await advertisementService.GetRequestedAdvertisementsAsync(this.advertisementsPaging, new ServiceConfiguration
            {
                UseCache = false
            });

            // A missing Total becomes 0, and then ItemAppearingCommandHandler never requests more
            // pages.
            TotalResultsNumber = result.Total.GetValueOrDefault();
			// Each Init replaces the collection, so a refresh drops any items that LoadMore
			// appended.
			RequestResults = new RangeEnabledObservableCollection<MyAreaRequestItem>();
            if (result?.Results != null && result != null && result.Results.Count() > 0)
            {
				foreach (var item in result.Results)
				{
					RequestResults.Add(new MyAreaRequestItem(item));
				}				
            }

			if (RequestResults.Count > 0)
			{
				IsRequested = true;
			}
		}

		/// <summary>
		/// Fetches the page currently set in advertisementsPaging and appends its items. It changes
		/// neither the page number nor TotalResultsNumber.
		/// </summary>
		public async Task LoadMore()
		{
			var result = await advertisementService.GetRequestedAdvertisementsAsync(this.advertisementsPaging, new ServiceConfiguration
			{
				UseCache = false
			});
            if (result?.Results != null && result != null && result.Results.Count() > 0)
            {
				foreach (var item in result.Results)
				{
					RequestResults.Add(new MyAreaRequestItem(item));
				}				
			}
		}

		#endregion Private Methods

		#region Updates
		/// <summary>
		/// Copies only the approved, pending and confirmed flags from the service result onto the
		/// listed item, so the same object stays in the list. If original is not in the list,
		/// nothing changes.
		/// </summary>
		private void UpdateRequestData(MyAreaRequestItem original, MyAreaRequestItem result)
		{
			int index = RequestResults.IndexOf(original);
			if (index != -1)
			{
				RequestResults[index].IsApproved = result.IsApproved;
				RequestResults[index].IsPending = result.IsPending;
				RequestResults[index].IsConfirmed = result.IsConfirmed;
			}
		}

		#endregion

		#region Navigation
		private async Task DismissClickAsync()
		{
			await WSRootPage.CurrentRootPage.HideModalAsync();
		}
		#endregion

		#region Command Implementations

		private void OnRefreshCommandHandler()
        {
            IsRefreshing = true;
            Init().ConfigureAwait(false);
            IsRefreshing = false;
        }
        
        /// <summary>
        /// Loads the next page when the item third from the end appears and fewer than
        /// TotalResultsNumber items are loaded. For example, with 20 of 45 loaded, the item at
        /// index 17 appearing bumps the page and appends it. With fewer than three items the index
        /// is negative, ElementAtOrDefault returns null and nothing loads.
        /// </summary>
        private void ItemAppearingCommandHandler(MyAreaRequestItem item)
        {
            if (item != null && RequestResults.Count() < TotalResultsNumber && RequestResults.ElementAtOrDefault(RequestResults.Count() - 3) == item)
            {
                advertisementsPaging.PageRequest.IncrementPage();
                LoadMore().ConfigureAwait(false);
            }
        }

		private void OnActivityAcceptClickCommandHandler(MyAreaRequestItem item)
		{
			ApproveRequest(item).ConfigureAwait(false);
		}

		private void OnActivityRejectClickCommandHandler(MyAreaRequestItem item)
		{
			RejectRequest(item).ConfigureAwait(false);
		}

		private void OnDissmissClickCommandHandler()
        {
            DismissClickAsync().ConfigureAwait(false);
        }

        #endregion Command implementaions

        #region Private methods

        /// <summary>
        /// Approves a request that is neither approved nor confirmed, but only if the activity has
        /// room for all of its people. For example, 5 vacancies and 3 people leaves 2, so the
        /// request is sent, and on success vacancies become 2 and assistants grow by 3. With 6
        /// people the check gives -1 and a warning popup is shown instead.
        /// </summary>
        private async Task ApproveRequest(MyAreaRequestItem item)
		{
			if (IsBusy)
				return;
			try
			{
				if (!IsBusy)
				{
					if(!item.IsApproved && !item.IsConfirmed)
					{
					    IsBusy = true;

					    if (selectedActivityItem.AvailableVacancies > 0 && ((selectedActivityItem.AvailableVacancies - item.NumberOfPeople) >= 0))
					    {
						    Advertisement result = null;

						    var config = new ServiceConfiguration { AvoidExceptionHandling = true };

						    if(item.IsPending)
						    {
							    result = await advertisementService.SendApproveRequest(item.AdvertisementId, config);
							    if (result != null)
							    {
								    UpdateRequestData(item, new MyAreaRequestItem(result));
									selectedActivityItem.AvailableVacancies -= item.NumberOfPeople;
									selectedActivityItem.Assistants += item.NumberOfPeople;
							    }
							    else
							    {
								    await PopupUtils.ShowMessage(this.Navigation, TextResources.popup_title_error, TextResources.weshare_request_approve_error,
									TypePopupEnum.ERROR);
							    }
						    }
						    else if(!item.IsPending && !item.IsApproved)
						    {
							    result = await advertisementService.SendApproveRequest(item.AdvertisementId, config);
							    if (result != null)
							    {
								    UpdateRequestData(item, new MyAreaRequestItem(result));
								    selectedActivityItem.AvailableVacancies -= item.NumberOfPeople;
								    selectedActivityItem.Assistants += item.NumberOfPeople;
							    }
							    else
							    {
								    await PopupUtils.ShowMessage(this.Navigation, TextResources.popup_title_error, TextResources.weshare_request_approve_error,
									TypePopupEnum.ERROR);
							    }
						    }
					    }
					    else
					    {
						    await PopupUtils.ShowMessage(this.Navigation, TextResources.popup_title_warning, TextResources.weshare_request_limit_error,
							TypePopupEnum.WARNING);
					    }
					}
				}
			}
			catch (Exception ex)
			{
				// Only the message is logged, and the user sees the same error popup as for a null
				// result.
				log.WriteLine(ex.Message);
				await PopupUtils.ShowMessage(this.Navigation, TextResources.popup_title_error, TextResources.weshare_request_approve_error,
					TypePopupEnum.ERROR);
			}
			finally
			{
				// This runs on every exit after the busy check, including when the other guards
				// skipped the work, so IsBusy always ends up false.
				IsBusy = false;
			}
		}

		/// <summary>
		/// Rejects a request that is not already rejected. A pending request is always sent to the
		/// service, while a non-pending one is sent only if it is approved or confirmed; otherwise
		/// nothing is sent.
		/// </summary>
		private async Task RejectRequest(MyAreaRequestItem item)
		{
			if (IsBusy)
				return;
			try
			{
				if (!IsBusy)
				{
					if(!item.IsRejected)
					{
						IsBusy = true;

						Advertisement result = null;

						var config = new ServiceConfiguration { AvoidExceptionHandling = true };

						if (item.IsPending)
						{
							// Read before the call because UpdateRequestData may overwrite these
							// flags on this same item object.
							var consumedPlaces = item.IsApproved || item.IsConfirmed;
							result = await advertisementService.SendRejectRequest(item.AdvertisementId, config);
							if (result != null)
							{
								UpdateRequestData(item, new MyAreaRequestItem(result));
								// On success, if the request had taken places, its people are added
								// back to the free places and removed from the attendee count.
								if (consumedPlaces)
								{
									selectedActivityItem.AvailableVacancies += item.NumberOfPeople;
									selectedActivityItem.Assistants -= item.NumberOfPeople;
								}
							}
							else
							{
								await PopupUtils.ShowMessage(this.Navigation, TextResources.popup_title_error, TextResources.weshare_request_reject_error,
									TypePopupEnum.ERROR);
							}
						}
						else
						{
							// This request already holds places, so a successful reject returns
							// them. For example, 2 vacancies and 3 people become 5 vacancies, and
							// assistants drop by 3.
							if(item.IsApproved || item.IsConfirmed)
							{
								result = await advertisementService.SendRejectRequest(item.AdvertisementId, config);
								if (result != null)
								{
									UpdateRequestData(item, new MyAreaRequestItem(result));
									selectedActivityItem.AvailableVacancies += item.NumberOfPeople;
									selectedActivityItem.Assistants -= item.NumberOfPeople;
								}
								else
								{
									await PopupUtils.ShowMessage(this.Navigation, TextResources.popup_title_error, TextResources.weshare_request_reject_error,
										TypePopupEnum.ERROR);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				log.WriteLine(ex.Message);
				await PopupUtils.ShowMessage(this.Navigation, TextResources.popup_title_error, TextResources.weshare_request_reject_error,
					TypePopupEnum.ERROR);
			}
			finally
			{
				IsBusy = false;
			}
		}

        #endregion Private methods
    }
}
