/*
 * View model for a modal that lists the trip requests made against one shared-car advertisement
 * and lets the driver approve or reject each one. Built with a ShareCarItem, it starts Init, which
 * filters by that advertisement id and loads the first uncached page into RequestResults. As rows
 * scroll into view, ItemAppearingCommand advances the shared paging object and LoadMore appends
 * the next page. Approve and reject call the advertisement service, copy the returned status flags
 * onto the existing row and adjust the car's free and occupied seat counts in place, with the base
 * class's IsBusy flag keeping the two actions from overlapping.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using Brarovo.Solrivik.WeShare.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels {
    public class WSNextTripsRequestListViewModel : WSBaseViewModel {

        #region localData

        private bool isRefreshing;
        private int totalResultsNumber;
        private ObservableCollection<NextTripRequestItem> requestResults;
        /// <summary>
        /// Car advertisement whose requests are listed; ApproveRequest and RejectRequest change its
        /// AvailableVacancies and OccupiedVacancies directly.
        /// </summary>
        private ShareCarItem selectedCarItem;
        /// <summary>
        /// Filter and page request shared by Init and LoadMore; ItemAppearingCommandHandler
        /// increments its page before each LoadMore, and Init replaces it with a fresh one.
        /// </summary>
        private AdvertisementsPaging advertisementsPaging;
        #endregion


        #region Public Properties

        public bool IsRefreshing {
            get => isRefreshing;
            set {
                SetProperty(ref isRefreshing, value);
            }
        }

        public int TotalResultsNumber { get => totalResultsNumber; set => SetProperty(ref totalResultsNumber, value); }


        public ObservableCollection<NextTripRequestItem> RequestResults { get => requestResults; set => SetProperty(ref requestResults, value); }

        public ICommand OnRefreshCommand { get; }

        public ICommand ItemAppearingCommand { get; }

        public ICommand OnDissmissClickCommand { get; }

        public ICommand OnTripAcceptClickCommand { get; }

        public ICommand OnTripRejectClickCommand { get; }
        #endregion

        #region Services
        readonly IAdvertisementService advertisementService = Xamarin.Forms.DependencyService.Get<IAdvertisementService>();
        #endregion

        public WSNextTripsRequestListViewModel() {
            OnRefreshCommand = new Xamarin.Forms.Command(OnRefreshCommandHandler);
            ItemAppearingCommand = new Xamarin.Forms.Command<NextTripRequestItem>(ItemAppearingCommandHandler);
            OnDissmissClickCommand = new Xamarin.Forms.Command(OnDissmissClickCommandHandler);
            OnTripAcceptClickCommand = new Xamarin.Forms.Command<NextTripRequestItem>(OnTripAcceptClickCommandHandler);
            OnTripRejectClickCommand = new Xamarin.Forms.Command<NextTripRequestItem>(OnTripRejectClickCommandHandler);
        }

        /// <summary>
        /// Init is started but not awaited, so the constructor returns before any data arrives and
        /// RequestResults stays null until the first page is assigned.
        /// </summary>
        public WSNextTripsRequestListViewModel(ShareCarItem item) : this() {
            selectedCarItem = item;
            Init().ConfigureAwait(false);
        }

        #region Data Methods
        /// <summary>
        /// Rebuilds the paging object from scratch, so calling this again, as refresh does, starts
        /// over from a new page request instead of continuing from the last page loaded.
        /// </summary>
        public async System.Threading.Tasks.Task Init() {
            var filter = new AdvertisementFilter();
            filter.AdvertisementId = selectedCarItem.AdvertisementId;

            advertisementsPaging = new AdvertisementsPaging {
                Filter = filter,
                PageRequest = new AdvertisementPageRequest()
            };

            AdvertisementPage page = await advertisementService.GetRequestedAdvertisementsAsync(advertisementsPaging, new ServiceConfiguration {
                UseCache = false
            });

            // A null page gives a total of 0 and an empty collection rather than leaving
            // RequestResults null.
            TotalResultsNumber = page?.Total ?? 0;
            var requestList = new ObservableCollection<NextTripRequestItem>();
            if (page?.Results != null && page != null && page.Results.Count() > 0) {
                foreach (Advertisement ad in page.Results) {
                    requestList.Add(new NextTripRequestItem(ad));
                }
            }
            // The whole collection is swapped in one assignment, so bound views get a single
            // property change instead of one event per added row.
            RequestResults = requestList;
        }

        /// <summary>
        /// Fetches whatever page advertisementsPaging currently points to, so the page must be
        /// incremented first, and Init must already have set advertisementsPaging and
        /// RequestResults.
        /// </summary>
        public async System.Threading.Tasks.Task LoadMore() {
            AdvertisementPage page = await advertisementService.GetRequestedAdvertisementsAsync(advertisementsPaging, new ServiceConfiguration {
                UseCache = false
            });
            if (page?.Results != null && page != null && page.Results.Count() > 0) {
                foreach (Advertisement ad in page.Results) {
                    RequestResults.Add(new NextTripRequestItem(ad));
                }
            }
        }

        /// <summary>
        /// Looks the row up with IndexOf and changes its flags in place, so the same instance stays
        /// in the list; if the row is no longer there, nothing changes.
        /// </summary>
        private void UpdateRequestData(NextTripRequestItem original, NextTripRequestItem result) {
            int originalIndex = RequestResults.IndexOf(original);
            if (originalIndex != -1) {
                RequestResults[originalIndex].IsApproved = result.IsApproved;
                RequestResults[originalIndex].IsPending = result.IsPending;
                RequestResults[originalIndex].IsConfirmed = result.IsConfirmed;
            }
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Because Init is not awaited, IsRefreshing returns to false as soon as the request has
        /// been started, before the new page arrives.
        /// </summary>
        private void OnRefreshCommandHandler() {
            IsRefreshing = true;
            Init().ConfigureAwait(false);
            this.IsRefreshing = false;
        }

        private void ItemAppearingCommandHandler(NextTripRequestItem item) {
            // Loads more only while fewer rows than the server total are held and the appearing
            // row is third from the end. Example: 20 rows loaded, total 45; when the row at index
            // 17 appears, the page is incremented and the next page is appended. With fewer than 3
            // rows, ElementAtOrDefault gets a negative index, returns null and never matches.
            if (item != null && RequestResults.Count() < this.TotalResultsNumber && RequestResults.ElementAtOrDefault(RequestResults.Count() - 3) == item) {
                this.advertisementsPaging.PageRequest.IncrementPage();
                this.LoadMore().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Fire-and-forget; ApproveRequest handles its own errors and popups.
        /// </summary>
        private void OnTripAcceptClickCommandHandler(NextTripRequestItem item) {
            this.ApproveRequest(item).ConfigureAwait(false);
        }

        private void OnTripRejectClickCommandHandler(NextTripRequestItem item) {
            this.RejectRequest(item).ConfigureAwait(false);
        }
        #endregion

        #region PopupNavigation
        /// <summary>
        /// Closes the modal through the current root page rather than this view model's Navigation.
        /// </summary>
        async System.Threading.Tasks.Task DismissClickAsync() {
            await WSRootPage.CurrentRootPage.HideModalAsync();
        }

        private void OnDissmissClickCommandHandler() {
            DismissClickAsync().ConfigureAwait(false);
        }
        #endregion

        #region Services

        /// <summary>
        /// Lanza servicio para aprobar una petición de viaje
        /// </summary>
        private async System.Threading.Tasks.Task ApproveRequest(NextTripRequestItem item) {
            if (IsBusy)
                return;
            try {
                // IsBusy keeps a second tap from starting another approval while one is still
                // running. The finally block clears it on every path past the check above.
                if (!IsBusy && !item.IsApproved && !item.IsConfirmed) {
                    IsBusy = true;
                    // The request fits only if there is at least one free seat and the party size
                    // does not exceed the free seats. Example: 3 free, 2 people leaves 1 and
                    // proceeds; 4 people would leave -1 and shows the limit warning.
                    if (selectedCarItem.AvailableVacancies > 0 && selectedCarItem.AvailableVacancies - item.NumberOfPeople >= 0) {
                        Advertisement advertisement = null;
                        // Failures show up either as a null advertisement or as an exception, and
                        // both paths show the same approve error popup.
                        ServiceConfiguration config = new ServiceConfiguration { AvoidExceptionHandling = true };
                        if (item.IsPending) {
                            advertisement = await advertisementService.SendApproveRequest(item.AdvertisementId, config);
                            if (advertisement != null) {
                                UpdateRequestData(item, new NextTripRequestItem(advertisement));
                                // Seats are adjusted locally only after the service returns an
                                // advertisement, so the car item stays current without a reload.
                                // Example: 3 free and 0 occupied with 2 people becomes 1 free and
                                // 2 occupied.
                                selectedCarItem.AvailableVacancies -= item.NumberOfPeople;
                                selectedCarItem.OccupiedVacancies += item.NumberOfPeople;
                            } else {
                                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_approve_error, TypePopupEnum.ERROR, false);
                            }
                        } else if (!item.IsPending && !item.IsApproved ) {
                            if (item.IsExpressRequest && item.IsConfirmed) {
                                // Clears the flag before leaving; the finally block clears it
                                // again on this path.
                                IsBusy = false;
                                return;
                            }
                            advertisement = await advertisementService.SendApproveRequest(item.AdvertisementId, config);                            
                            if (advertisement != null) {
                                UpdateRequestData(item, new NextTripRequestItem(advertisement));
                                selectedCarItem.AvailableVacancies -= item.NumberOfPeople;
                                selectedCarItem.OccupiedVacancies += item.NumberOfPeople;
                            } else {
                                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_approve_error, TypePopupEnum.ERROR, false);
                            }
                        }
                    } else {
                        // Shown when the seat check fails, without contacting the service.
                        await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_warning, TextResources.weshare_request_limit_error, TypePopupEnum.WARNING, false);
                    }
                }
            } catch (Exception ex) {
                // log comes from the base view model; only the message is written before the error
                // popup.
                log.WriteLine(ex.Message);
                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_approve_error, TypePopupEnum.ERROR, false);
            } finally {
                IsBusy = false;
            }
        }

        private async System.Threading.Tasks.Task RejectRequest(NextTripRequestItem item) {
            if (IsBusy)
                return;
            try {
                // Requests already marked rejected are skipped, and no call is made.
                if (!IsBusy && !item.IsRejected) {
                    IsBusy = true;
                    Advertisement advertisement = null;
                    ServiceConfiguration config = new ServiceConfiguration { AvoidExceptionHandling = true };

                    // Rejecting a pending request does not touch seat counts, because approval,
                    // which takes the seats, has not happened yet.
                    if (item.IsPending) {
                        advertisement = await advertisementService.SendRejectRequest(item.AdvertisementId, config);
                        if (advertisement != null) {
                            UpdateRequestData(item, new NextTripRequestItem(advertisement));                            
                        } else {
                            await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_reject_error, TypePopupEnum.ERROR, false);
                        }
                    } else {
                        if (!item.IsPending) {                            
                            // Only approved or confirmed requests hold seats, so only they give
                            // them back. Example: 1 free and 2 occupied with 2 people becomes 3
                            // free and 0 occupied. Non-pending requests that are neither approved
                            // nor confirmed send nothing.
                            if (item.IsApproved || item.IsConfirmed) {
                                advertisement = await advertisementService.SendRejectRequest(item.AdvertisementId, config);
                                if (advertisement != null) {
                                    UpdateRequestData(item, new NextTripRequestItem(advertisement));                                    
                                    selectedCarItem.AvailableVacancies += item.NumberOfPeople;
                                    selectedCarItem.OccupiedVacancies -= item.NumberOfPeople;
                                } else {
                                    await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_reject_error, TypePopupEnum.ERROR, false);
                                }
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                log.WriteLine(ex.Message);
                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.weshare_request_reject_error, TypePopupEnum.ERROR, false);
            } finally {
                // Runs after every path past the entry check, including service errors, so a
                // failed reject does not block later taps.
                IsBusy = false;
            }
        }
        #endregion
    }
}
