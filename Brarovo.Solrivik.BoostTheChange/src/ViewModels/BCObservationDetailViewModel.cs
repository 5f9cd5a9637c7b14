/*
 * Backs an observation detail page. It is built either from an observation or summary the caller
 * already holds, or from a tag id that it looks up through the observation service. It then loads
 * the related observations for that uuid, any official response, and the subcategory, country and
 * brand lists. Results go into bindable properties through SetProperty. The DataLoaded and
 * MoreInformationLoaded events tell the view when each batch is ready, polling briefly if no
 * handler is attached yet. Nearly every method branches on MainObservation versus
 * ObservationSummary, and the picker's edit and delete commands receive the chosen observation
 * back through RootPickerItem.CommandParameter.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using System.Linq;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.BoostTheChange.Factory;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    public class BCObservationDetailViewModel : BCBaseViewModel
    {
        /// <summary>
        /// The three services are resolved from DependencyService in field initializers, which run
        /// before the body of either constructor.
        /// </summary>
        private readonly IObservationServiceQL observationServiceQL = DependencyService.Get<IObservationServiceQL>();
        private readonly IObservationService observationService = DependencyService.Get<IObservationService>();        
        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();

        /// <summary>
        /// Only LoadObservationsAsync sets this request. LoadMoreObservations advances its page, so
        /// LoadObservationsAsync must have run first.
        /// </summary>
        private ObservationsByOrderASCRequest observationsRequest;

        /// <summary>
        /// Starts as an empty response so bindings have an object. LoadOfficialResponseAsync
        /// replaces it only when the current observation reports HasResponse.
        /// </summary>
        private OfficialResponse officialResponse = new OfficialResponse();

        /// <summary>
        /// Holds the related observations. LoadObservationsAsync replaces the whole instance, while
        /// LoadMoreObservations appends further pages to the existing one.
        /// </summary>
        private BCObservationPageItem observationPageItem;
        public BCObservationPageItem ObservationPageItem
        {
            get => observationPageItem;
            set => SetProperty(ref observationPageItem, value);
        }

        /// <summary>
        /// The constructors and LoadObservationById set at most one of MainObservation and
        /// ObservationSummary. Code throughout uses MainObservation when it is non-null and
        /// otherwise falls back to ObservationSummary.
        /// </summary>
        private ObservationItem mainObservation;
        public ObservationItem MainObservation
        {
            get => mainObservation;
            set => SetProperty(ref mainObservation, value);
        }

        private ObservationSummaryItem observationSummary;
        public ObservationSummaryItem ObservationSummary
        {
            get => observationSummary;
            set => SetProperty(ref observationSummary, value);
        }

        private CategoryItem selectedCategory;
        public CategoryItem SelectedCategory
        {
            get => selectedCategory;
            set => SetProperty(ref selectedCategory, value);
        }

        private bool isGroup;
        /// <summary>
        /// Comes from the first constructor's argument, or from the loaded item's HasGroup in
        /// LoadObservationById, where it is false if nothing was found.
        /// </summary>
        public bool IsGroup
        {
            get => isGroup;
            set => SetProperty(ref isGroup, value);
        }

        private bool hasSummary;
        /// <summary>
        /// True when the page shows an ObservationSummary rather than a single ObservationItem.
        /// </summary>
        public bool HasSummary
        {
            get => hasSummary;
            set => SetProperty(ref hasSummary, value);
        }

        private ObservableCollection<SubCategoryItem> globalWhereCategoryItems;
        /// <summary>
        /// The three Global*CategoryItems lists are recreated empty by LoadMoreInformation and then
        /// filled by GetSubcategories according to each subcategory's ParentId.
        /// </summary>
        public ObservableCollection<SubCategoryItem> GlobalWhereCategoryItems
        {
            get => globalWhereCategoryItems;
            set => SetProperty(ref globalWhereCategoryItems, value);
        }
        private ObservableCollection<SubCategoryItem> globalWhenCategoryItems;
        public ObservableCollection<SubCategoryItem> GlobalWhenCategoryItems
        {
            get => globalWhenCategoryItems;
            set => SetProperty(ref globalWhenCategoryItems, value);
        }
        private ObservableCollection<SubCategoryItem> globalWhoCategoryItems;
        public ObservableCollection<SubCategoryItem> GlobalWhoCategoryItems
        {
            get => globalWhoCategoryItems;
            set => SetProperty(ref globalWhoCategoryItems, value);
        }

        private ObservableCollection<CountryItem> countries;
        public ObservableCollection<CountryItem> Countries
        {
            get => countries;
            set => SetProperty(ref countries, value);
        }
        private ObservableCollection<BrandItem> brands;
        public ObservableCollection<BrandItem> Brands
        {
            get => brands;
            set => SetProperty(ref brands, value);
        }

        private bool firstOptionOpened;
        /// <summary>
        /// FirstOptionOpened and SecondOptionOpened are flipped only by the two
        /// Open...ObservationsDetail commands.
        /// </summary>
        public bool FirstOptionOpened
        {
            get => firstOptionOpened;
            set => SetProperty(ref firstOptionOpened, value);
        }
        private bool secondOptionOpened;
        public bool SecondOptionOpened
        {
            get => secondOptionOpened;
            set => SetProperty(ref secondOptionOpened, value);
        }

        private ObservationItem newObservation;
        /// <summary>
        /// Set from the first constructor's optional argument and cleared by LoadObservationById.
        /// </summary>
        public ObservationItem NewObservation
        {
            get => newObservation;
            set => SetProperty(ref newObservation, value);
        }

        private bool isRefreshing;
        /// <summary>
        /// RefreshCommandHandler sets this back to false right after starting the loads, without
        /// waiting for them to finish.
        /// </summary>
        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public event EventHandler DataLoaded;
        /// <summary>
        /// Raised after a successful delete when the page's own observation carries the configured
        /// main tag, once per matching tag.
        /// </summary>
        public event EventHandler RefreshList;
        public event EventHandler MoreInformationLoaded;

        public OfficialResponse OfficialResponse
        {
            get => officialResponse;
            set => SetProperty(ref officialResponse, value);
        }

        public ICommand SeeIdeasCommand { get; }
        public ICommand OpenFirstObservationsDetailCommand { get; }
        public ICommand OpenSecondObservationsDetailCommand { get; }
        public ICommand ShowPickerCommand { get; }
        public ICommand ShowDeleteObservationPopupCommand { get; }
        public ICommand RefreshCommand { get; }
        public ICommand EditObservationCommand { get; }

        private bool editedMainObservation;
        /// <summary>
        /// Set to true when the edit picker entry is chosen for an observation tagged with the main
        /// tag. Nothing in this class sets it back to false.
        /// </summary>
        public bool EditedMainObservation
        {
            get => editedMainObservation;
            set => SetProperty(ref editedMainObservation, value);
        }
        private string translatedOfficialResponse;
        public string TranslatedOfficialResponse
        {
            get => translatedOfficialResponse;
            set => SetProperty(ref translatedOfficialResponse, value);
        }

        private string alertMessage;
        /// <summary>
        /// A message to show the user when the page appears; ShowMessage shows it once.
        /// </summary>
        public string AlertMessage
        {
            get => alertMessage;
            set => SetProperty(ref alertMessage, value);
        }

        /// <summary>
        /// The message is read and cleared before the dialog is awaited, so a second call made
        /// while the dialog is open finds AlertMessage already null. A null SelectedCategory passes
        /// no image.
        /// </summary>
        public async Task ShowMessage()
        {
            var message = AlertMessage;
            AlertMessage = null;
            await BCPopupUtils.ShowDialog(Navigation, message, string.Empty, string.Empty, SelectedCategory?.PopUpImage, null);
        }

        private NotificationItem notification;
        public NotificationItem Notification
        {
            get => notification;
            set => SetProperty(ref notification, value);
        }

        /// <summary>
        /// Cuando venimos de una observacion global de su detalle (system o global)
        /// </summary>
        public BCObservationDetailViewModel(ObservationBaseItem observation,bool isGroup, ObservationItem newObservation = null)
        {
            // observation must be non-null and either an ObservationItem or an
            // ObservationSummaryItem, because the summary branch reads
            // ObservationSummary.Notification directly after the as cast.
            IsGroup = isGroup;
            if (observation is ObservationItem)
            {
                HasSummary = false;
                MainObservation = observation as ObservationItem;
                if (MainObservation.Notification != null)
                    Notification = MainObservation.Notification;
                else
                {
                    // Falls back to an empty notification so Notification is never null after
                    // construction. The same fallback is used in the summary branch and in the
                    // other constructor.
                    Notification = new NotificationItem(string.Empty, string.Empty, false);
                }
                SelectedCategory = MainObservation?.SelectedCategory;
            }
            else
            {
                HasSummary = true;
                ObservationSummary = observation as ObservationSummaryItem;
                if (ObservationSummary.Notification != null)
                    Notification = ObservationSummary.Notification;
                else
                {
                    Notification = new NotificationItem(string.Empty, string.Empty, false);
                }
                SelectedCategory = ObservationSummary?.SelectedCategory;
            }

            NewObservation = newObservation;

            // BIND COMMANDS
            SeeIdeasCommand = new Command(SeeIdeasCommandHandler);
            // ShowPickerCommand receives the tapped ObservationItem. The edit and delete commands
            // receive the RootPickerItem built in ShowPickerCommandHandler, whose CommandParameter
            // carries that same item.
            OpenFirstObservationsDetailCommand = new Command(OpenFirstObservationsDetailCommandHandler);
            OpenSecondObservationsDetailCommand = new Command(OpenSecondObservationsDetailCommandHandler);
            ShowPickerCommand = new Command<ObservationItem>(ShowPickerCommandHandler);
            ShowDeleteObservationPopupCommand = new Command<RootPickerItem>(ShowDeleteObservationPopupCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
            EditObservationCommand = new Command<RootPickerItem>(EditObservationCommandHandler);

            // INITIALIZE
            LoadObservations(MainObservation != null ? MainObservation.Uuid : ObservationSummary.Uuid);
            // A constructor cannot await, so both loads start and run concurrently, reporting back
            // through DataLoaded and MoreInformationLoaded. LoadObservations is keyed by Uuid,
            // while LoadMoreInformation uses UuidNoSite.
            LoadMoreInformation();

            // A null observation makes the "?." chain yield null, and "!= true" treats that as
            // empty. For example, with MainObservation null and a summary whose UuidNoSite is
            // "abc", the page view is tracked as /btc/abc/observation/detail.
            if (MainObservation?.UuidNoSite.IsNotNullOrEmpty() != true &&
                ObservationSummary?.UuidNoSite.IsNotNullOrEmpty() != true)
                return;

            // ANALYTICS: PAGE
            PageTrackFactory.SetAnalyticsPageView($"/btc/{(MainObservation != null ? MainObservation.UuidNoSite : ObservationSummary.UuidNoSite)}/observation/detail",
                "BoostTheChange: Observations Detail");
        }

        //CUANDO VENIMOS DE HOME O BUSQUEDA O SHORTCUT
        public BCObservationDetailViewModel(string uuidTag, NotificationData notificationData = null)
        {
            // BIND COMMANDS
            SeeIdeasCommand = new Command(SeeIdeasCommandHandler);
            // This constructor does not chain to the other one, so it binds the same seven
            // commands itself, and both lists must be kept in step.
            OpenFirstObservationsDetailCommand = new Command(OpenFirstObservationsDetailCommandHandler);
            OpenSecondObservationsDetailCommand = new Command(OpenSecondObservationsDetailCommandHandler);
            ShowPickerCommand = new Command<ObservationItem>(ShowPickerCommandHandler);
            ShowDeleteObservationPopupCommand = new Command<RootPickerItem>(ShowDeleteObservationPopupCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);
            EditObservationCommand = new Command<RootPickerItem>(EditObservationCommandHandler);

            // INITIALIZE
            InitializebyId(uuidTag);

            // InitializebyId returns here at its first pending await, so this runs while the
            // observation is still loading. Nothing in the loading path overwrites Notification
            // afterwards.
            if (notificationData != null)
            {
                //Precarga la notificacion con lo recibido en el shortcut QR
                Notification = new NotificationItem(notificationData.Type, null, false);
            }
            else
            {
                Notification = new NotificationItem(string.Empty, string.Empty, false);
            }
        }

        /// <summary>
        /// The steps run in sequence because LoadMoreInformation builds its uuid from
        /// MainObservation or ObservationSummary. The null check skips it when the tag matched no
        /// observation.
        /// </summary>
        private async void InitializebyId(string uuidTag)
        {
            //LEEMOS LA OBSERVACION COMPLETA (principal, resumen o miembro de grupo que no sea la principal)
            await LoadObservationById(uuidTag);
            //PADRE E HIJAS DE LA SELECCIONADA PONEMOS LAS CONFIGURACIONES DE LA CATEGORI/SUBCATEGORION
            if (MainObservation != null || ObservationSummary != null)
                await LoadMoreInformation();
        }

        /// <summary>
        /// Resolves a tag id into either a main observation or a summary. It then starts the
        /// related-observation loads and sets IsGroup, HasSummary and the page analytics from what
        /// was found.
        /// </summary>
        private async Task LoadObservationById(string uuidTag)
        {
            // Waits for the root page's global category load to complete before querying. If that
            // task has already finished, execution continues at once.
            await BCRootPage.RootPageInstance.LoadGlobalCategoriesTask;

            ServiceConfiguration serviceConfiguration = new ServiceConfiguration
            {
                RetryToast = true,
                RetryModal = false
            };

            // STRUCTURE IDS
            string observationStructureId = ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString();
            string observationSummaryStructureId = ConfigurationFacade.Configuration.BoostTheChange["observationSummaryStructureId"].ToString();
            //MAIN TAG ID
            string tagMainId = ConfigurationFacade.Configuration.BoostTheChange["tagmain"].ToString();
            //SITE PARA CONFIGURACIONES
            string siteId = ConfigurationFacade.Configuration.BoostTheChange["siteId"].ToString();

            // The tag is prefixed with the site id unless it already contains it. For example,
            // siteId "S" and tag "abc" become "S.abc". originalUuidTag keeps "abc" for the
            // analytics fallback below.
            string originalUuidTag = uuidTag;
            const string TAG_SEPARATOR_DOT = ".";
            if (!uuidTag.Contains(siteId))
                uuidTag = $"{siteId}{TAG_SEPARATOR_DOT}{uuidTag}";

            // Asks for items of either structure id that carry both the main tag and this tag,
            // with an empty third filter.
            var request = new ObservationsRequest(
                new[] { observationStructureId, observationSummaryStructureId },
                new[] { tagMainId,uuidTag },
                Array.Empty<string>());


            var observationPageItem = await observationServiceQL.GetObservations(request, serviceConfiguration);

            BCObservationPageItem observationPage = new BCObservationPageItem(observationPageItem, request.Count);
            // With no results, neither observation is set, so IsGroup and HasSummary both end up
            // false and the constructor's Notification stays the only state filled in.
            if (observationPage?.ObservationItems.Count > 0)
            {
                ObservationBaseItem observation = observationPage?.ObservationItems.FirstOrDefault();

                // The first item's StructureId decides whether it is treated as a main observation
                // or a summary. An item matching neither structure id is ignored.
                if (observation.StructureId.Equals(observationStructureId))
                {
                    MainObservation = observation as ObservationItem;
                    SelectedCategory = MainObservation?.SelectedCategory;
                    // Not awaited. The related observations and official response load in the
                    // background while this method continues.
                    LoadObservations(MainObservation.Uuid);
                }
                else if (observation.StructureId.Equals(observationSummaryStructureId))
                {
                    ObservationSummary = observation as ObservationSummaryItem;
                    SelectedCategory = ObservationSummary?.SelectedCategory;
                    LoadObservations(ObservationSummary.Uuid);
                }
            }

            NewObservation = null;

            // Both flags are derived after the lookup, so they reflect whichever item was found,
            // or false when none was.
            IsGroup = MainObservation != null ? MainObservation.HasGroup : ObservationSummary != null ? ObservationSummary.HasGroup : false;
            HasSummary = (ObservationSummary != null ? true : false);

            // When no observation was found, the analytics path falls back to the tag as passed
            // in, without the site prefix.
            if (MainObservation?.UuidNoSite.IsNotNullOrEmpty() != true &&
                ObservationSummary?.UuidNoSite.IsNotNullOrEmpty() != true &&
                originalUuidTag.IsNotNullOrEmpty() != true)
                return;

            // ANALYTICS: PAGE
            PageTrackFactory.SetAnalyticsPageView($"/btc/{(MainObservation != null ? MainObservation.UuidNoSite : ObservationSummary != null ? ObservationSummary.UuidNoSite : originalUuidTag)}/observation/detail",
                "BoostTheChange: Observations Detail");
        }

        /// <summary>
        /// Starts both loads without awaiting them, so they run concurrently and this method
        /// returns immediately. Callers learn of completion only through DataLoaded or the
        /// OfficialResponse property change.
        /// </summary>
        private void LoadObservations(string uuid)
        {
            LoadObservationsAsync(uuid);
            LoadOfficialResponseAsync(uuid);
        }
        private async Task LoadObservationsAsync(string uuid)
        {
            ServiceConfiguration serviceConfiguration = new ServiceConfiguration
            {
                RetryToast = true,
                RetryModal = false
            };
            // OBSERVATION
            string observationStructureId = ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString();

            // The request is keyed by the observation structure id, the current item's subcategory
            // id and the uuid. It is kept in observationsRequest so later pages reuse the same
            // query.
            observationsRequest = new ObservationsByOrderASCRequest(observationStructureId, (MainObservation != null ? MainObservation?.SubCategoryItem?.SubCategoryId : ObservationSummary?.SubCategoryItem?.SubCategoryId),
                new List<string>() { uuid });

            var observationPageItem = await observationServiceQL.GetObservationsByOrderASC(observationsRequest, serviceConfiguration);

            // Each call replaces ObservationPageItem with a fresh first page, so a refresh
            // discards pages added by LoadMoreObservations.
            ObservationPageItem = new BCObservationPageItem(observationPageItem, observationsRequest.Count);

            // Copies the GroupTag of the first related item onto the page's observation, or null
            // when there are no items. The else branch expects ObservationSummary to be set.
            if (MainObservation != null)
                MainObservation.GroupTag = ObservationPageItem?.ObservationItems?.FirstOrDefault()?.GroupTag;
            else ObservationSummary.GroupTag = ObservationPageItem?.ObservationItems?.FirstOrDefault()?.GroupTag;

            var item = ObservationPageItem?.ObservationItems?.FirstOrDefault();
            if (item != null)
                SetAnalytics(item);

            // If the view has not subscribed yet, for example because it attaches its handler
            // after the constructor, delivery is handed to DispatchDataLoaded on a pool thread.
            if (DataLoaded != null)
                DataLoaded.Invoke(this, EventArgs.Empty);
            else
                Task.Run(async () => await DispatchDataLoaded()); // In case the handler has not being attached yet.
        }

        /// <summary>
        /// Checks after each 100 ms delay, so a handler attached at 350 ms is invoked on the fourth
        /// check. After the twentieth check the event is dropped. The call is marshalled to the
        /// main thread because this runs on a pool thread.
        /// </summary>
        private async Task DispatchDataLoaded()
        {
            // Let's wait a maximum of 2 seconds for the handler to be attached
            for (int i = 0; i < 20; i++)
            {
                await Task.Delay(100);

                if (DataLoaded != null)
                {
                    await Device.InvokeOnMainThreadAsync(() => DataLoaded?.Invoke(this, EventArgs.Empty));
                    break;
                }
            }
        }

        private async Task LoadOfficialResponseAsync(string uuid)
        {
            // When neither observation reports a response, no request is made and OfficialResponse
            // keeps its previous value.
            if ((MainObservation?.HasResponse == true) || (ObservationSummary?.HasResponse == true))
            {
                OfficialResponseRequest officialResponseRequest = new OfficialResponseRequest(
                    new List<string>()
                    {
                    uuid
                    });
                var officialResponses = await observationServiceQL.GetOfficialResponse(officialResponseRequest);

                OfficialResponse = new OfficialResponse(officialResponses);
            }

        }

        /// <summary>
        /// Advances the shared request to the next page and appends the result. The page object is
        /// captured before the await, so the results go into the instance that was current when the
        /// call began, even if a reload replaced it meanwhile.
        /// </summary>
        public async Task LoadMoreObservations()
        {
            observationsRequest.IncrementPage();
            ServiceConfiguration serviceConfiguration = new ServiceConfiguration
            {
                RetryToast = true,
                RetryModal = false
            };
            var currentPageItem = ObservationPageItem;
            var observationPageItem = await observationServiceQL.GetObservationsByOrderASC(observationsRequest, serviceConfiguration);

            currentPageItem.Add(observationPageItem, observationsRequest.Count);
        }

        /// <summary>
        /// Tracks a page view for one related item, for example /btc/abc/observation/detail/123.
        /// Nothing is tracked unless both the uuid and the item's ContentId are non-empty. It
        /// expects MainObservation or ObservationSummary to be set.
        /// </summary>
        public void SetAnalytics(ObservationBaseItem item)
        {
            if (item is null) return;

            var uuid = MainObservation != null ? MainObservation.UuidNoSite : ObservationSummary.UuidNoSite;
            var contentId = item.ContentId;
            if (uuid.IsNotNullOrEmpty() && contentId.IsNotNullOrEmpty())
                PageTrackFactory.SetAnalyticsPageView($"/btc/{uuid}/observation/detail/{contentId}",
                "BoostTheChange: Observation Detail");
        }

        /// <summary>
        /// Builds the three category lists, countries and brands for the current observation's
        /// UuidNoSite. The three fetches run concurrently. Each fetch catches its own exceptions,
        /// so WhenAll completes and the event is raised even when some lists stay empty.
        /// </summary>
        private async Task LoadMoreInformation()
        {
            // UUID
            string uuid = MainObservation != null ? MainObservation.UuidNoSite : ObservationSummary.UuidNoSite;
            // New collections are created before fetching, so a refresh does not add duplicates to
            // the old lists, and SetProperty notifies the view of the new instances.
            Countries = new ObservableCollection<CountryItem>();
            Brands = new ObservableCollection<BrandItem>();
            GlobalWhenCategoryItems = new ObservableCollection<SubCategoryItem>();
            GlobalWhereCategoryItems = new ObservableCollection<SubCategoryItem>();
            GlobalWhoCategoryItems = new ObservableCollection<SubCategoryItem>();

            var subTask = GetSubcategories(uuid);
            var countryTask = GetCountries(uuid);
            var brandTask = GetBrands(uuid);

            await Task.WhenAll(subTask, countryTask, brandTask);

            if (MoreInformationLoaded != null)
                MoreInformationLoaded.Invoke(this, EventArgs.Empty);
            else
                Task.Run(async () => await DispatchMoreInformationLoaded()); // In case the handler has not being attached yet.
        }

        /// <summary>
        /// Uses the same 20 × 100 ms polling as DispatchDataLoaded, but for MoreInformationLoaded.
        /// </summary>
        private async Task DispatchMoreInformationLoaded()
        {
            // Let's wait a maximum of 2 seconds for the handler to be attached
            for (int i = 0; i < 20; i++)
            {
                await Task.Delay(100);

                if (MoreInformationLoaded != null)
                {
                    await Device.InvokeOnMainThreadAsync(() => MoreInformationLoaded?.Invoke(this, EventArgs.Empty));
                    break;
                }
            }
        }

        /// <summary>
        /// Sorts each returned subcategory into the when, where or who list by comparing its
        /// ParentId with the configured category ids. A subcategory matching none of the three is
        /// dropped. An exception stops the loop and keeps whatever was already added.
        /// </summary>
        private async Task GetSubcategories(string uuid)
        {
            try
            {
                var observationItems = await observationService.GetSubcategories(uuid);

                foreach (var observation in observationItems)
                {
                    SubCategoryItem subCategory = new SubCategoryItem(observation);
                    if (subCategory.ParentId.Equals(ConfigurationFacade.Configuration.BoostTheChange["whencategoryId"].ToString()))
                    {
                        GlobalWhenCategoryItems.Add(subCategory);
                    }
                    else if (subCategory.ParentId.Equals(ConfigurationFacade.Configuration.BoostTheChange["wherecategoryId"].ToString()))
                    {
                        GlobalWhereCategoryItems.Add(subCategory);
                    }
                    else if (subCategory.ParentId.Equals(ConfigurationFacade.Configuration.BoostTheChange["whocategoryId"].ToString()))
                    {
                        GlobalWhoCategoryItems.Add(subCategory);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Wraps each returned entry in a CountryItem in the order received. An exception leaves
        /// the list with the entries added so far.
        /// </summary>
        private async Task GetCountries(string uuid)
        {
            try
            {
                var observationPageItemTask = await observationService.GetCountries(uuid);

                foreach (var observation in observationPageItemTask)
                {
                    CountryItem country = new CountryItem(observation);
                    Countries.Add(country);
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Wraps each returned entry in a BrandItem in the order received, with the same
        /// partial-list behaviour on exceptions as GetCountries.
        /// </summary>
        private async Task GetBrands(string uuid)
        {
            try
            {
                var observationPageItemTask = await observationService.GetBrands(uuid);

                foreach (var observation in observationPageItemTask)
                {
                    BrandItem brand = new BrandItem(observation);
                    Brands.Add(brand);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Asks for one path of the given content in the current locale, with dashes turned into
        /// underscores, for example "es-ES" becomes "es_ES". Returns the first translated string,
        /// or null when the list is empty.
        /// </summary>
        public async Task<string> GetTranslation(string contentId, string path)
        {
            // GET
            string locale = LocalizeService.GetLocale().Replace('-', '_');
            BCTranslateRequest request = new BCTranslateRequest(contentId, locale, new[] { path });
            var response = await translateService.GetTranslationAsync(request);

            // MAP
            var translatedObj = new BCTranslationItem(response, locale, false);
            return translatedObj?.TranslatedList?.FirstOrDefault();
        }

        /// <summary>
        /// IsRefreshing returns to false as soon as the loads are started, not when they finish,
        /// because neither call is awaited. With no observation loaded, nothing is reloaded.
        /// </summary>
        private void RefreshCommandHandler()
        {
            IsRefreshing = true;
            if (MainObservation != null || ObservationSummary != null)
            {
                LoadObservations(MainObservation != null ? MainObservation.Uuid : ObservationSummary.Uuid);
                LoadMoreInformation();
            }
            IsRefreshing = false;
        }

        private void SeeIdeasCommandHandler()
        {
            // MainObservation's GroupTag takes precedence, and the summary is used only when the
            // main IdeasCount is null. IdeasCount must parse as an integer. "3" opens the ideas
            // page, while "0" does nothing.
            if (MainObservation?.GroupTag?.IdeasCount != null)
            {
                if (Int32.Parse(MainObservation.GroupTag?.IdeasCount) > 0)
                    Navigation.PushAsync(new BCIdeaDetailPage { BindingContext = new BCIdeaDetailViewModel(MainObservation) });
            }
            else if (ObservationSummary?.GroupTag?.IdeasCount != null)
            {
                if (Int32.Parse(ObservationSummary?.GroupTag?.IdeasCount) > 0)
                    Navigation.PushAsync(new BCIdeaDetailPage { BindingContext = new BCIdeaDetailViewModel(ObservationSummary) });
            }
        }

        private void OpenFirstObservationsDetailCommandHandler()
        {
            // Each toggle command just inverts its flag, so two taps return it to the original
            // state.
            FirstOptionOpened = !FirstOptionOpened;
        }
        private void OpenSecondObservationsDetailCommandHandler()
        {
            SecondOptionOpened = !SecondOptionOpened;
        }

        /// <summary>
        /// Both picker entries carry the same ObservationItem as CommandParameter. The edit and
        /// delete handlers read it back from the RootPickerItem they receive.
        /// </summary>
        private void ShowPickerCommandHandler(ObservationItem observationItem)
        {
            // SHOW PICKER
            BCRootPage.RootPageInstance.ShowPicker(new ObservableCollection<RootPickerItem>()
            {
                new RootPickerItem()
                {
                    Text = TextResources.bc_edit_observation.ToUpper(),
                    Command = EditObservationCommand,
                    CommandParameter = observationItem
                },
                new RootPickerItem()
                {
                    Text = TextResources.bc_remove_observation.ToUpper(),
                    Command = ShowDeleteObservationPopupCommand,
                    CommandParameter = observationItem
                }
            });
        }

        /// <summary>
        /// The root page's first process page is registered as null before the edit page is pushed.
        /// PushAsync is not awaited, so the main-tag check below runs right after the push starts.
        /// </summary>
        private void EditObservationCommandHandler(RootPickerItem pickedItem)
        {
            //VOLVEMOS A LA COMPOSICION DESDE RAIZ
            BCRootPage.RootPageInstance.RegisterProcessFirstPage(null);

            // The picked item must be an ObservationItem, since its SelectedCategory is read
            // without a null check to build the edit view model.
            ObservationItem obsItem = pickedItem.CommandParameter as ObservationItem;
            Navigation.PushAsync(new BCCreateObservationPage(false)
            {
                BindingContext = new BCCreateObservationViewModel(obsItem.SelectedCategory, obsItem, true)
            });
            //COMPROBAMOS SI TENIA TAG
            if (obsItem?.Tags != null)
            {
                string tagMainId = ConfigurationFacade.Configuration.BoostTheChange["tagmain"].ToString();
                foreach (var item in obsItem.Tags)
                {
                    if (item.TagId.Equals(tagMainId))
                    {
                        EditedMainObservation = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shows a confirmation popup and passes it the delete logic as its action. The prompt text
        /// depends on the related-observation count: exactly one item gives the single-observation
        /// message, and any other count gives the remove-from-group message. SelectedCategory must
        /// be set for its PopUpImage.
        /// </summary>
        private void ShowDeleteObservationPopupCommandHandler(RootPickerItem pickedItem)
        {
            // DELETE OBSERVATION
            BCPopupUtils.ActionOrCancelPopup(
                Navigation,
                async () =>
            {
                // Two different items are involved: the picked one is removed by its ContentId,
                // while the page's own observation is used for the group count and the tag check.
                ObservationBaseItem observationBaseItem = pickedItem.CommandParameter as ObservationBaseItem;
                ObservationBaseItem observation = MainObservation == null ? ObservationSummary as ObservationBaseItem : MainObservation as ObservationBaseItem;
                // REMOVE
                var response = await observationServiceQL.RemoveObservationAsync(new BCRemoveContentRequest(observationBaseItem.ContentId));

                // Only a true response from the remove call leads to the reload, the count update
                // and the analytics event. Before reloading, it waits one second.
                if (response)
                {
                    await Task.Delay(1000);

                    // RELOAD OBSERVATIONS
                    LoadObservations(MainObservation != null ? MainObservation.Uuid : ObservationSummary.Uuid);

                    //COMPROBAMOS EL NUM DE OBSERVACIONES EN EL GRUPO
                    int observationsCount = 0;
                    // A count that fails to parse stays 0 and is left unchanged. For example, "4"
                    // becomes "3", while "0" or a non-numeric value is not touched. The page's
                    // observation must already have a GroupTag.
                    Int32.TryParse(observation.GroupTag.ObservationsCount, out observationsCount);
                    if (observationsCount > 0)
                        observation.GroupTag.ObservationsCount = (observationsCount - 1).ToString();

                    //COMPROBAMOS SI TENIA TAG
                    if (observation?.Tags != null)
                    {
                        string tagMainId = ConfigurationFacade.Configuration.BoostTheChange["tagmain"].ToString();
                        foreach (var item in observation.Tags)
                        {
                            if (item.TagId.Equals(tagMainId))
                            {
                                RefreshList?.Invoke(this, EventArgs.Empty);
                            }
                        }
                    }

                    // ANALYTICS: EVENT
                    var uuid = MainObservation != null ? MainObservation.UuidNoSite : ObservationSummary.UuidNoSite;
                    // The delete event is tracked with the page's UuidNoSite and the removed
                    // item's ContentId, for example /btc/abc/observation/delete/123.
                    if (uuid.IsNotNullOrEmpty() && observationBaseItem?.ContentId.IsNotNullOrEmpty() == true)
                        PageTrackFactory.SetAnalyticsPageView($"/btc/{uuid}/observation/delete/{observationBaseItem.ContentId}",
                            "BoostTheChange: Delete Observation");
                }
            },
                SelectedCategory.PopUpImage,
                observationPageItem.ObservationItems.Count() == 1 ? TextResources.bc_remove_observation_popup : TextResources.bc_remove_observation_from_group_popup,
                TextResources.cancel.ToUpper(), TextResources.remove.ToUpper());
        }
    }
}
