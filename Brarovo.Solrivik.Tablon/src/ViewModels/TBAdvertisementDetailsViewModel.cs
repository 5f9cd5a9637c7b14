/*
 * Drives an advertisement detail carousel. The constructor copies the preloaded items into an
 * observable list and moves the position to the chosen advertisement. Every later position change
 * fetches the full data for the item shown, records a page view and, on reaching the last item,
 * appends the next results page. Paging state is kept in clones made by the constructor. Commands
 * act on an item passed by the view, while ImageTap and Translator use the item at the current
 * position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Factory;
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.Service;
using Brarovo.Solrivik.Tablon.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBAdvertisementDetailsViewModel : TBBaseViewModel
    {
        private IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();

        private ITranslatorService translateService = DependencyService.Get<ITranslatorService>();

        private IImageViewerService imageViewerService = DependencyService.Get<IImageViewerService>();

        private readonly TaskQueue taskQueue = new TaskQueue();

        private ObservableCollection<AdvertisementItem> advertisementItems;

        public ICommand TranslatorCommand { get; }

        public ICommand BackwardCommand { get; }

        public ICommand ShareCommand { get; }

        public Command<AdvertisementItem> ContactMailCommand { get; }

        public Command<AdvertisementItem> FavoriteCommand { get; }

        public Command<AdvertisementItem> ReportCommand { get; }

        public Command<AdvertisementItem> MakeCallCommand { get; }

        public Command<AdvertisementItem> MapTapCommand { get; }

        public ObservableCollection<AdvertisementItem> AdvertisementItems
        {
            get
            {
                // Created lazily on first read, so Init can add to it and bindings never see null;
                // the private setter still raises change notification if a new list is assigned.
                return advertisementItems ?? (advertisementItems = new ObservableCollection<AdvertisementItem>());
            }

            private set
            {
                SetProperty(ref advertisementItems, value);
            }
        }

        /// <summary>
        /// Starts at -1, meaning no item is selected; CurrentAdvertisementItem then yields null
        /// because ElementAtOrDefault returns the default for an index outside the list.
        /// </summary>
        private int currentAdvertisementItemPosition = -1;

        public int CurrentAdvertisementItemPosition
        {
            get
            {
                return currentAdvertisementItemPosition;
            }

            set
            {
                // Only a changed value starts the follow-up work, and that work is not awaited, so
                // the binding setter returns at once.
                if (SetProperty(ref currentAdvertisementItemPosition, value))
                {
                    OnCarouselPositionChanged(value).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Computed from the position on every read rather than stored; nothing here raises a
        /// change notification for it when the position moves.
        /// </summary>
        public AdvertisementItem CurrentAdvertisementItem
        {
            get
            {
                return AdvertisementItems.ElementAtOrDefault(CurrentAdvertisementItemPosition);
            }
        }

        private AdvertisementsPaging advertisementsPaging;

        private AdvertisementPage currentAdvertisementPage;

        private AdvertisementItem initialAdvertisementItem;

        /// <summary>
        /// Items already known to the caller, shown before any page is fetched here.
        /// </summary>
        private IList<AdvertisementItem> advertisementsBasicLoad;

        /// <summary>
        /// Guards LoadMoreAdvertisementsAsync so that reaching the end again while a page request
        /// is in flight does not issue a second request.
        /// </summary>
        private bool isLoadingMoreAdvertisements;

        /// <summary>
        /// Wires every command to its handler; the public constructor chains to it, so the commands
        /// exist before Init moves the position and triggers loading.
        /// </summary>
        private TBAdvertisementDetailsViewModel()
        {
            BackwardCommand = new Command(Backward);
            TranslatorCommand = new Command(Translator);
            ShareCommand = new Command<AdvertisementItem>(Share);
            ContactMailCommand = new Command<AdvertisementItem>(ContactMail);
            FavoriteCommand = new Command<AdvertisementItem>(Favorite);
            ReportCommand = new Command<AdvertisementItem>(Report);
            MakeCallCommand = new Command<AdvertisementItem>(MakeCall);
            MapTapCommand = new Command<AdvertisementItem>(MapTap);
        }

        public TBAdvertisementDetailsViewModel(AdvertisementPage currentAdvertisementPage,
            AdvertisementsPaging advertisementsPaging, AdvertisementItem currentAdvertisement,
            IList<AdvertisementItem> advertisementsBasicLoad) : this()
        {
            // Works on copies of the caller's page and paging state, because
            // LoadMoreAdvertisementsAsync replaces the page and advances the page number.
            this.currentAdvertisementPage = currentAdvertisementPage.SerializeClone();
            this.advertisementsPaging = advertisementsPaging.Clone();
            this.advertisementsBasicLoad = advertisementsBasicLoad;
            initialAdvertisementItem = currentAdvertisement;
            // Must run last, since it reads advertisementsBasicLoad and initialAdvertisementItem,
            // which are set just above.
            Init();
        }

        private void Init()
        {
            foreach(AdvertisementItem advertisementItem in advertisementsBasicLoad)
            {
                AdvertisementItems.Add(advertisementItem);
            }
            // Matched by Id rather than by reference. If no item matches, IndexOf of null gives
            // -1, the field's starting value. Example: with basic load ids A, B, C and initial
            // item B, the position becomes 1, so B is loaded in full and tracked.
            AdvertisementItem currentAdvertisementItem = AdvertisementItems.FirstOrDefault(a =>
                a.Id == initialAdvertisementItem.Id);
            CurrentAdvertisementItemPosition = AdvertisementItems.IndexOf(currentAdvertisementItem);
        }

        private async Task OnCarouselPositionChanged(int newPosition)
        {
            // The position must be below Count before the indexer is used.
            if (AdvertisementItems != null && AdvertisementItems.Count > newPosition)
            {
                AdvertisementItem currentAdvertisement = AdvertisementItems[newPosition];
                // Example: with 10 items and position 9, the item is the last one, so the next
                // page is requested while item 9 is loaded in full.
                if (AdvertisementItems.LastOrDefault() == currentAdvertisement)
                {
                    // Not awaited, so the next page loads while the current item is filled in. A
                    // second swipe to the end before it completes does not start another load.
                    LoadMoreAdvertisementsAsync();
                }
                // Only items not yet marked as full are fetched; the page view below is recorded
                // on every visit, after the fetch has finished or failed.
                if(!currentAdvertisement.FullLoaded)
                {
                    await LoadFullAdvertisementAsync(currentAdvertisement.Id, CancellationToken.None);
                }
                TrackAdvertisement(currentAdvertisement.Id);
            }
        }

        private async Task LoadFullAdvertisementAsync(string advertisementId, CancellationToken cancellationToken)
        {
            try
            {
                // OnCarouselPositionChanged always passes CancellationToken.None, so the request
                // is never cancelled from there.
                Advertisement advertisement = await advertisementService.GetAdvertisementAsync(advertisementId, new ServiceConfiguration
                {
                    CancellationToken = cancellationToken
                });
                if (advertisement != null)
                {
                    // Looks the item up again by Id and updates it in place, so the carousel keeps
                    // the same instance. A null result leaves the item as it was, and any
                    // exception is logged and swallowed, so the caller still tracks the view.
                    AdvertisementItems.FirstOrDefault(a => a.Id  == advertisementId).Reload(advertisement);
                }
            }
            catch(Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadMoreAdvertisementsAsync()
        {
            try
            {
                // Loading stops once the last fetched page reports LastPage true; a null LastPage
                // counts as false, so loading continues.
                if (!isLoadingMoreAdvertisements && AdvertisementItems != null && currentAdvertisementPage != null && !currentAdvertisementPage.LastPage.GetValueOrDefault())
                {
                    isLoadingMoreAdvertisements = true;
                    // Fetches with the current paging request and only then advances its page
                    // number, so paging points at the next page to fetch. If the request throws,
                    // the number stays and the same page is asked for on the next reach of the
                    // end.
                    currentAdvertisementPage = await advertisementService.GetAdvertisementsAsync(advertisementsPaging);
                    advertisementsPaging.PageRequest.IncrementPage();
                    // New items are appended after the existing ones, so the item that was last is
                    // no longer last and swiping onward continues.
                    foreach (Advertisement advertisement in currentAdvertisementPage.Results)
                    {
                        AdvertisementItems.Add(new AdvertisementItem(advertisement));
                    }
                    isLoadingMoreAdvertisements = false;
                }
            }
            catch (Exception ex)
            {
                // Cleared on failure too; otherwise no further page could ever be requested.
                isLoadingMoreAdvertisements = false;
                log.WriteLine(ex);
            }
        }

        private void TrackAdvertisement(string advertisementId)
        {
            GoogleAnalyticsService.SetAnalyticsPageView(PageTrackFactory.CreateAdvertisementDetailPageTrack(advertisementId));
        }

        private void Translator()
        {
            // The URL carries the current item's description and the app's current language, and
            // the modal page opens without being awaited.
            string url = GetTranslateUrl(CurrentAdvertisementItem);
            TBRootPage.CurrentRootPage.ShowModalAsync(new TBTranslatorPage
            {
                BindingContext = new TBTranslatorViewModel(url)
            }).ConfigureAwait(false);
        }

        private void Share(AdvertisementItem advertisementItem)
        {
            // Share, ContactMail and Report open the same contact page with a different PageType;
            // only ContactMail also passes the description.
            PushAsync(new TBContactCustomPage(PageType.Shared)
            {
                BindingContext = new TBContactCustomViewModel(advertisementItem.Id, advertisementItem.AdvertisementTitle)
            }).ConfigureAwait(false);
        }

        private void ContactMail(AdvertisementItem advertisementItem)
        {
            PushAsync(new TBContactCustomPage(PageType.Contact)
            {
                BindingContext = new TBContactCustomViewModel(advertisementItem.Id, advertisementItem.AdvertisementTitle, advertisementItem.Description)
            }).ConfigureAwait(false);
        }

        public void ImageTap(int imagePosition)
        {
            // Each step is null-safe, so no current item, no images, or a position outside the
            // list all end without opening the viewer.
            var image = CurrentAdvertisementItem?.Images?.ElementAtOrDefault(imagePosition);
            if (image != null)
            {
                imageViewerService.View(image);
            }
        }

        private void Backward()
        {
            PopAsync().ConfigureAwait(false);
        }

        private void Favorite(AdvertisementItem advertisementItem)
        {
            FavoriteAsync(advertisementItem).ConfigureAwait(false);
        }

        private async Task FavoriteAsync(AdvertisementItem advertisementItem)
        {
            try
            {
                // The visible icon decides the call: when it shows, the advertisement is marked as
                // favourite, otherwise the mark is removed. The flag flips only after the service
                // call succeeds, so a failure logged below leaves it unchanged.
                if (advertisementItem.FavoriteIconVisible)
                {
                    await advertisementService.SetFavorite(advertisementItem.Id);
                }
                else
                {
                    await advertisementService.SetUnfavorite(advertisementItem.Id);
                }
                advertisementItem.FavoriteIconVisible = !advertisementItem.FavoriteIconVisible;

            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private void Report(AdvertisementItem advertisementItem)
        {
            PushAsync(new TBContactCustomPage(PageType.Report)
            {
                BindingContext = new TBContactCustomViewModel(advertisementItem.Id, advertisementItem.AdvertisementTitle)
            }).ConfigureAwait(false);
        }

        private void MakeCall(AdvertisementItem advertisementItem)
        {
            PlatformService.MakeCall(advertisementItem.ContactPhoneNumber);
        }

        private void MapTap(AdvertisementItem advertisementItem)
        {
            MapTapAsync(advertisementItem).ConfigureAwait(false);
        }

        private async Task MapTapAsync(AdvertisementItem advertisementItem)
        {
            // Both coordinates must be non-zero before the map opens; a location with either value
            // exactly 0 is treated as missing.
            if (advertisementItem.Latitude != 0)
            {
                if (advertisementItem.Longitude != 0)
                {
                    if (await CheckLocationPermissions())
                    {
                        await PushAsync(new TBMapPage
                        {
                            Title = TextResources.tda_pantalla_Map,
                            BindingContext = new TBMapViewModel(advertisementItem.Latitude, advertisementItem.Longitude)
                        });
                    }
                }
            }
        }

        private string GetTranslateUrl(AdvertisementItem advertisementItem)
        {
            return translateService.GetTranslatorUrl(advertisementItem.Description, LocalizeService.GetLanguage());
        }

        private async Task<bool> CheckLocationPermissions()
        {
            // Only Android asks the platform for location permission; every other platform
            // proceeds as if permission were granted.
            if (Device.RuntimePlatform == Device.Android)
            {
                return await PlatformService.CheckLocationPermissions();
            }
            return true;
        }
    }
}
