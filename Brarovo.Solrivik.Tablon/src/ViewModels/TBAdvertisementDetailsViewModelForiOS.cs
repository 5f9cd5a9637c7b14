/*
 * Backs an advertisement detail view that stores the shown item in CurrentAdvertisementItem and
 * its neighbours in an AdvertisementItemsAccumulatedCarousel. The carousel stays null until
 * InitAsync runs, so InitAsync has to complete before LoadSideAdvertisementItemsAsync. InitAsync
 * fetches the full current item when needed and builds the carousel.
 * LoadSideAdvertisementItemsAsync then fully loads two items on each side and pulls in further
 * result pages while the farthest forward neighbour reports Loaded. Paging state is kept in clones
 * made by the constructor, and every bindable property raises change notification under a public
 * constant name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.Service;
using Brarovo.Solrivik.Tablon.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBAdvertisementDetailsViewModelForiOS : TBBaseViewModel
    {
        private IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();

        private ITranslatorService translateService = DependencyService.Get<ITranslatorService>();

        /// <summary>
        /// Each command property raises change notification under the name held in the constant
        /// that follows it; the setters are public, so a view can replace a command after
        /// construction.
        /// </summary>
        public ICommand TranslatorCommand { get => translatorCommand; set => SetProperty(ref translatorCommand, value, TranslatorCommandPropertyName); }
        public const string TranslatorCommandPropertyName = nameof(TranslatorCommand);
        private ICommand translatorCommand;

        public ICommand BackwardCommand { get => backwardCommand; set => SetProperty(ref backwardCommand, value, BackwardCommandPropertyName); }
        public const string BackwardCommandPropertyName = nameof(BackwardCommand);
        private ICommand backwardCommand;

        public ICommand ShareCommand { get => shareCommand; set => SetProperty(ref shareCommand, value, ShareCommandPropertyName); }
        public const string ShareCommandPropertyName = nameof(ShareCommand);
        private ICommand shareCommand;

        public Command<AdvertisementItem> ContactMailCommand { get => contactMailCommand; set => SetProperty(ref contactMailCommand, value, ContactMailCommandPropertyName); }
        public const string ContactMailCommandPropertyName = nameof(ContactMailCommand);
        private Command<AdvertisementItem> contactMailCommand;

        public Command<AdvertisementItem> FavoriteCommand { get => favoriteCommand; set => SetProperty(ref favoriteCommand, value, FavoriteCommandPropertyName); }
        public const string FavoriteCommandPropertyName = nameof(FavoriteCommand);
        private Command<AdvertisementItem> favoriteCommand;

        public Command<AdvertisementItem> ReportCommand { get => reportCommand; set => SetProperty(ref reportCommand, value, ReportCommandPropertyName); }
        public const string ReportCommandPropertyName = nameof(ReportCommand);
        private Command<AdvertisementItem> reportCommand;

        public Command<AdvertisementItem> MakeCallCommand { get => makeCallCommand; set => SetProperty(ref makeCallCommand, value, MakeCallCommandPropertyName); }
        public const string MakeCallCommandPropertyName = nameof(MakeCallCommand);
        private Command<AdvertisementItem> makeCallCommand;

        public Command<AdvertisementItem> MapTapCommand { get => mapTapCommand; set => SetProperty(ref mapTapCommand, value, MapTapCommandPropertyName); }
        public const string MapTapCommandPropertyName = nameof(MapTapCommand);
        private Command<AdvertisementItem> mapTapCommand;

        /// <summary>
        /// Stored rather than derived from a position; InitAsync may swap it for a new instance
        /// built from the full advertisement, so bindings must follow the change notification
        /// rather than hold the old object.
        /// </summary>
        public AdvertisementItem CurrentAdvertisementItem { get => currentAdvertisementItem; set => SetProperty(ref currentAdvertisementItem, value, CurrentAdvertisementItemPropertyName); }
        public const string CurrentAdvertisementItemPropertyName = nameof(CurrentAdvertisementItem);
        private AdvertisementItem currentAdvertisementItem;

        /// <summary>
        /// Null until InitAsync assigns it; LoadSideAdvertisementItemsAsync and
        /// LoadMoreAdvertisementItems dereference it directly.
        /// </summary>
        public AdvertisementItemsAccumulatedCarousel AdvertisementItemsCarousel { get => advertisementItemsCarousel; set => SetProperty(ref advertisementItemsCarousel, value, AdvertisementItemsCarouselPropertyName); }
        public const string AdvertisementItemsCarouselPropertyName = nameof(AdvertisementItemsCarousel);
        private AdvertisementItemsAccumulatedCarousel advertisementItemsCarousel;

        private AdvertisementsPaging advertisementsPaging;

        private AdvertisementPage currentAdvertisementPage;

        private IList<AdvertisementItem> advertisementsBasicLoad;

        /// <summary>
        /// Wires every command to its handler; the public constructor chains to it.
        /// </summary>
        private TBAdvertisementDetailsViewModelForiOS()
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

        public TBAdvertisementDetailsViewModelForiOS(AdvertisementPage currentAdvertisementPage, AdvertisementsPaging advertisementsPaging,
            AdvertisementItem currentAdvertisement, IList<AdvertisementItem> advertisementsBasicLoad) : this()
        {
            // Copies are kept because LoadMoreAdvertisementItems replaces the page and advances
            // the page number. No loading starts in the constructor; InitAsync does that.
            this.currentAdvertisementPage = currentAdvertisementPage.SerializeClone();
            this.advertisementsPaging = advertisementsPaging.Clone();
            CurrentAdvertisementItem = currentAdvertisement;
            this.advertisementsBasicLoad = advertisementsBasicLoad;
        }

        public async Task InitAsync()
        {
            // A partial item is fetched with LoadingOverlay set in the request configuration and
            // then replaced by a new AdvertisementItem. No exception is caught here, so a failed
            // fetch propagates to the awaiting caller and leaves the carousel unset.
            if (!CurrentAdvertisementItem.FullLoaded)
            {
                Advertisement fullAdvertisement = await advertisementService.GetAdvertisementAsync(CurrentAdvertisementItem.Id, new ServiceConfiguration
                {
                    LoadingOverlay = true
                });
                CurrentAdvertisementItem = new AdvertisementItem(fullAdvertisement);
            }

            // Built from the basic load and the current item, which after a full fetch is a new
            // instance rather than the one passed to the constructor.
            AdvertisementItemsCarousel = new AdvertisementItemsAccumulatedCarousel(advertisementsBasicLoad, CurrentAdvertisementItem);
        }

        public async Task LoadSideAdvertisementItemsAsync()
        {
            try
            {
                // Neighbours load one at a time in the order -1, -2, +1, +2 relative to the
                // current item, and each await completes before the next request starts. Only the
                // status for +2 is kept, since it decides whether more pages are needed.
                await advertisementItemsCarousel.FullLoadAsync(CurrentAdvertisementItem, -1);
                await advertisementItemsCarousel.FullLoadAsync(CurrentAdvertisementItem, -2);
                await advertisementItemsCarousel.FullLoadAsync(CurrentAdvertisementItem, +1);
                AdvertisementItemsAccumulatedCarousel.LoadStatus lastAdvertisementItemLoadStatus =
                    await advertisementItemsCarousel.FullLoadAsync(CurrentAdvertisementItem, +2);
                // LoadMoreAdvertisementItems calls back into this method, so the pair repeats page
                // after page until +2 reports something other than Loaded or the last page is
                // reached. A failure in that chain is logged by the catch of the nearest enclosing
                // call.
                if (MoreAdvertisementItemsShouldBeLoaded(lastAdvertisementItemLoadStatus))
                {
                    await LoadMoreAdvertisementItems();
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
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
            // Share, ContactMail and Report differ only in PageType; ContactMail also passes the
            // description.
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

        public void ImagesTap(int imagePosition)
        {
            // ElementAt throws ArgumentOutOfRangeException when imagePosition is outside the image
            // list, and nothing here catches it, so callers must pass a valid index.
            var imageViewModel = new ImageViewModel(CurrentAdvertisementItem.Images.ElementAt(imagePosition));
            TBRootPage.CurrentRootPage.ShowModalAsync(new ImagePage
            {
                BindingContext = imageViewModel
            }).ConfigureAwait(false);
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
                // When the icon shows, the service marks the advertisement as favourite; otherwise
                // it removes the mark. The icon flips only after the call succeeds, so a logged
                // failure leaves it as it was.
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
            // Opens the map only when neither coordinate is exactly 0 and, on Android, location
            // permission is confirmed.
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

        private async Task LoadMoreAdvertisementItems()
        {
            // Fetches with the current paging request, then advances the page number so the next
            // call asks for the following page; a failure before the increment leaves the number
            // unchanged. Exceptions are not caught here and surface in the calling
            // LoadSideAdvertisementItemsAsync.
            currentAdvertisementPage = await advertisementService.GetAdvertisementsAsync(advertisementsPaging);
            advertisementsPaging.PageRequest.IncrementPage();
            // New items join the carousel as partial items; the recursive call below then loads
            // the neighbours around the same current item again.
            AdvertisementItemsCarousel.AddAdvertisementItemsBasicLoad(currentAdvertisementPage.Results.Select(a => new AdvertisementItem(a)).ToList());
            await LoadSideAdvertisementItemsAsync();
        }

        private bool MoreAdvertisementItemsShouldBeLoaded(AdvertisementItemsAccumulatedCarousel.LoadStatus lastAdvertisementItemLoadStatus)
        {
            // Only a Loaded status for +2 can lead to more pages, and then only if the last
            // fetched page is not marked final; a null LastPage counts as not final. Every other
            // status returns false.
            switch (lastAdvertisementItemLoadStatus)
            {
                case AdvertisementItemsAccumulatedCarousel.LoadStatus.Loaded:
                    return !currentAdvertisementPage.LastPage.GetValueOrDefault();
                default:
                    return false;
            }
        }

        private string GetTranslateUrl(AdvertisementItem advertisementItem)
        {
            return translateService.GetTranslatorUrl(advertisementItem.Description, LocalizeService.GetLanguage());
        }

        private async Task<bool> CheckLocationPermissions()
        {
            // Android asks the platform for location permission; other platforms proceed as if
            // permission were granted.
            if (Device.RuntimePlatform == Device.Android)
            {
                return await PlatformService.CheckLocationPermissions();
            }
            return true;
        }
    }
}
