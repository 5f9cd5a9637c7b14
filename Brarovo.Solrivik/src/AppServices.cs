/*
 * Maps interfaces to concrete classes in Xamarin.Forms' DependencyService. Groups cover the common
 * library, the INET, BoostTheChange, InStories, Tablon and WeShare service assemblies, and the
 * app's own navigation and status services. Register only records each type pair. With the default
 * fetch target, DependencyService.Get builds an instance on the first request for a type and
 * returns that same instance afterwards, so each service here acts as one shared instance for the
 * app. Every interface is written fully qualified because several simple names, such as
 * IPublishService, IUserService or IConfigurationService, exist in more than one namespace.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik
{
    /// <summary>
    /// Registers the app's own service implementations with the DependencyService, in one place.
    /// The App constructor calls it first, before the configuration is loaded. The device-side
    /// services (IPlatformService, ILocalize, IPreferencesFactory, IStorageService...) are
    /// registered by the platform before the App is created. Interfaces with the same name in
    /// several namespaces are registered once each.
    /// </summary>
    public static class AppServices
    {
        /// <summary>
        /// No service constructor runs here, because instances are only built on Get. The order of
        /// these lines therefore does not matter, since each interface type appears once. This
        /// method must still run before the first Get of any of these interfaces, for example the
        /// configurationService field of WSShareCarViewModel.
        /// </summary>
        public static void Register()
        {
            // Comun (008)
            DependencyService.Register<Brarovo.Solrivik.Comun.Services.ICaptchaService, Brarovo.Solrivik.Comun.Services.CaptchaService>();
            // This is the Comun IConfigurationService. The WeShare service group registers a
            // separate interface and class with the same simple names, and a Get must name the
            // namespace of the one it wants.
            DependencyService.Register<Brarovo.Solrivik.Comun.Services.IConfigurationService, Brarovo.Solrivik.Comun.Services.ConfigurationService>();
            DependencyService.Register<Brarovo.Solrivik.Comun.Services.IImageDownloaderService, Brarovo.Solrivik.Comun.Services.ImageDownloaderService>();
            DependencyService.Register<Brarovo.Solrivik.Comun.Services.IJobsStorage, Brarovo.Solrivik.Comun.Services.JobsStorage>();
            DependencyService.Register<Brarovo.Solrivik.Comun.Services.ILoadingPopupService, Brarovo.Solrivik.Comun.Services.LoadingPopupService>();
            DependencyService.Register<Brarovo.Solrivik.Comun.Services.ILocationService, Brarovo.Solrivik.Comun.Services.LocationService>();
            DependencyService.Register<Brarovo.Solrivik.Comun.Services.IOpenIdService, Brarovo.Solrivik.Comun.Services.OpenIdService>();
            DependencyService.Register<Brarovo.Solrivik.Comun.Services.IRetryDialogService, Brarovo.Solrivik.Comun.Services.RetryDialogService>();
            DependencyService.Register<Brarovo.Solrivik.Comun.Services.IErrorPopupService, Brarovo.Solrivik.Comun.Services.ErrorPopupService>();
            DependencyService.Register<Brarovo.Solrivik.Comun.Services.IGenericService, Brarovo.Solrivik.Comun.Services.GenericService>();

            // INET.Service (012)
            DependencyService.Register<Brarovo.Solrivik.Service.IAppStatusService, Brarovo.Solrivik.Service.AppStatusService>();
            // Interface and implementation can live in different namespaces. Here the interface is
            // in Service and the class in Service.Services, and the type arguments spell out both.
            DependencyService.Register<Brarovo.Solrivik.Service.IArticleGecoService, Brarovo.Solrivik.Service.Services.ArticleGecoService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IArticleService, Brarovo.Solrivik.Service.ArticleService>();
            // The implementation class is BoardsServices. Renaming either type means changing this
            // pair, because nothing else links them.
            DependencyService.Register<Brarovo.Solrivik.Service.IBoardsService, Brarovo.Solrivik.Service.BoardsServices>();
            DependencyService.Register<Brarovo.Solrivik.Service.ICandidatesService, Brarovo.Solrivik.Service.CandidatesService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IChangemakerService, Brarovo.Solrivik.Service.Services.ChangemakerService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IDownloadService, Brarovo.Solrivik.Service.DownloadService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IFacilityService, Brarovo.Solrivik.Service.FacilityService>();
            DependencyService.Register<Brarovo.Solrivik.Service.Services.IFormsService, Brarovo.Solrivik.Service.Services.FormsService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IFashionService, Brarovo.Solrivik.Service.FashionService>();
            // This is the INET.Service IGecoUserService. InStories.Service.Services declares its
            // own IGecoUserService, and the app's Services namespace has IInetGecoUserService.
            // These are three distinct keys.
            DependencyService.Register<Brarovo.Solrivik.Service.IGecoUserService, Brarovo.Solrivik.Service.GecoUserService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IInLandingService, Brarovo.Solrivik.Service.InLandingService>();
            // App.GoToHomeAsync reads the user's legal advices through this interface before
            // showing the home. The same class is registered again further down under its own
            // type, which is a separate key from this interface.
            DependencyService.Register<Brarovo.Solrivik.Service.IInetGecoLegalService, Brarovo.Solrivik.Service.InetGecoLegalService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IInetNativeService, Brarovo.Solrivik.Service.InetNativeService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IInquietosService, Brarovo.Solrivik.Service.InquietosService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IJoinLifeService, Brarovo.Solrivik.Service.Services.JoinLifeService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IJournalService, Brarovo.Solrivik.Service.Services.JournalService>();
            DependencyService.Register<Brarovo.Solrivik.Service.ILandingService, Brarovo.Solrivik.Service.LandingService>();
            // App.GoToHomeAsync calls InitInetUser through this interface. A false result logs the
            // user out before the menu or home is loaded.
            DependencyService.Register<Brarovo.Solrivik.Service.ILoginService, Brarovo.Solrivik.Service.LoginService>();
            DependencyService.Register<Brarovo.Solrivik.Service.ILoginOimService, Brarovo.Solrivik.Service.LoginOimService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IMorelessService, Brarovo.Solrivik.Service.MorelessService>();
            DependencyService.Register<Brarovo.Solrivik.Service.INotificationService, Brarovo.Solrivik.Service.NotificationService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IOnboardingService, Brarovo.Solrivik.Service.OnboardingService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IPublicLandingService, Brarovo.Solrivik.Service.PublicLandingService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IPublicNewsService, Brarovo.Solrivik.Service.PublicNewsService>();
            // One of three IPublishService interfaces registered here, alongside
            // BoostTheChange.Service.Services and InStories.Service. Each has its own
            // implementation.
            DependencyService.Register<Brarovo.Solrivik.Service.IPublishService, Brarovo.Solrivik.Service.PublishService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IQRService, Brarovo.Solrivik.Service.QRService>();
            DependencyService.Register<Brarovo.Solrivik.Service.ISearchService, Brarovo.Solrivik.Service.SearchService>();
            DependencyService.Register<Brarovo.Solrivik.Service.ISolidarityService, Brarovo.Solrivik.Service.SolidarityService>();
            // Distinct from ITravelInCityService in the app's Services namespace, registered at
            // the end of this method.
            DependencyService.Register<Brarovo.Solrivik.Service.ITravelInService, Brarovo.Solrivik.Service.TravelInService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IUserPhotoService, Brarovo.Solrivik.Service.UserPhotoService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IUserService, Brarovo.Solrivik.Service.UserService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IVideoService, Brarovo.Solrivik.Service.VideoService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IZCHService, Brarovo.Solrivik.Service.Services.ZCHService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IZDTService, Brarovo.Solrivik.Service.Services.ZDTService>();
            DependencyService.Register<Brarovo.Solrivik.Service.IZHService, Brarovo.Solrivik.Service.Services.ZHService>();
            DependencyService.Register<Brarovo.Solrivik.Service.Services.ICustomTemplateService, Brarovo.Solrivik.Service.Services.CustomTemplateService>();
            DependencyService.Register<Brarovo.Solrivik.Service.Services.IDataProtectionDocumentsService, Brarovo.Solrivik.Service.Services.DataProtectionDocumentsService>();
            DependencyService.Register<Brarovo.Solrivik.Service.Services.IInfographicService, Brarovo.Solrivik.Service.Services.InfographicService>();
            // App.LoadMenuAsync fetches the menu through this interface, both in GoToHomeAsync and
            // in the non-modal path of GoToRootAsync.
            DependencyService.Register<Brarovo.Solrivik.Service.Services.IMenuService, Brarovo.Solrivik.Service.Services.MenuService>();
            // These two interfaces come from the app's own Services namespace, not from
            // INET.Service, though they are listed in this group.
            DependencyService.Register<Brarovo.Solrivik.Services.IFriendlyUrlsGoogleAnalyticsService, Brarovo.Solrivik.Services.FriendlyUrlsGoogleAnalyticsService>();
            DependencyService.Register<Brarovo.Solrivik.Services.IInetGecoUserService, Brarovo.Solrivik.Services.InetGecoUserService>();
            // Register with a single type argument maps the class to itself.
            // Get<InetGecoLegalService>() then resolves the class directly, while
            // Get<IInetGecoLegalService>() goes through the interface registration.
            DependencyService.Register<Brarovo.Solrivik.Service.InetGecoLegalService>();

            // BoostTheChange.Service (002)
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.IBCIdeaService, Brarovo.Solrivik.BoostTheChange.Service.BCIdeaService>();
            // BoostTheChange interfaces are split between Service and Service.Services. The type
            // arguments must match the namespace each interface is actually declared in.
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.IBCOnboardingService, Brarovo.Solrivik.BoostTheChange.Service.BCOnboardingService>();
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IAmandaImageService, Brarovo.Solrivik.BoostTheChange.Service.Services.AmandaImageService>();
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IBCActivityService, Brarovo.Solrivik.BoostTheChange.Service.Services.BCActivityService>();
            // The interface is in Service.Services, while BCExploreService is in
            // BoostTheChange.Service itself.
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IBCExploreService, Brarovo.Solrivik.BoostTheChange.Service.BCExploreService>();
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IBCHomeService, Brarovo.Solrivik.BoostTheChange.Service.Services.BCHomeService>();
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IBCParticipationQLService, Brarovo.Solrivik.BoostTheChange.Service.Services.BCParticipationQLService>();
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IBCParticipationService, Brarovo.Solrivik.BoostTheChange.Service.Services.BCParticipationService>();
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IBCProjectService, Brarovo.Solrivik.BoostTheChange.Service.Services.BCProjectService>();
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IBCSearchService, Brarovo.Solrivik.BoostTheChange.Service.Services.BCSearchService>();
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IBCTranslateQLService, Brarovo.Solrivik.BoostTheChange.Service.Services.BCTranslateQLService>();
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IBCTranslateService, Brarovo.Solrivik.BoostTheChange.Service.Services.BCTranslateService>();
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IObservationService, Brarovo.Solrivik.BoostTheChange.Service.Services.ObservationService>();
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IObservationServiceQL, Brarovo.Solrivik.BoostTheChange.Service.Services.ObservationServiceQL>();
            // The BoostTheChange IPublishService, a different type from the INET.Service and
            // InStories.Service interfaces of the same name.
            DependencyService.Register<Brarovo.Solrivik.BoostTheChange.Service.Services.IPublishService, Brarovo.Solrivik.BoostTheChange.Service.Services.PublishService>();

            // InStories.Service (014)
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.IActivateUserService, Brarovo.Solrivik.InStories.Service.ActivateUserService>();
            // The InStories.Service group also declares its own INotificationService and
            // IOnboardingService, separate from the INET.Service ones registered above.
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.IAnswerService, Brarovo.Solrivik.InStories.Service.AnswerService>();
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.IFeedService, Brarovo.Solrivik.InStories.Service.FeedService>();
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.IFollowTagService, Brarovo.Solrivik.InStories.Service.FollowTagService>();
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.IHashtagService, Brarovo.Solrivik.InStories.Service.HashtagService>();
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.IInStoriesGecoLegalService, Brarovo.Solrivik.InStories.Service.InStoriesGecoLegalService>();
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.IInetGecoSettingsMenuService, Brarovo.Solrivik.InStories.Service.InetGecoSettingsMenuService>();
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.INotificationService, Brarovo.Solrivik.InStories.Service.NotificationService>();
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.IOnboardingService, Brarovo.Solrivik.InStories.Service.OnboardingService>();
            // The interface is in InStories.Service, and the class is in
            // InStories.Service.Services.
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.IPublishService, Brarovo.Solrivik.InStories.Service.Services.PublishService>();
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.Services.IFollowService, Brarovo.Solrivik.InStories.Service.Services.FollowService>();
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.Services.IFriendsService, Brarovo.Solrivik.InStories.Service.Services.FriendsService>();
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.Services.IGecoUserService, Brarovo.Solrivik.InStories.Service.Services.GecoUserService>();
            // A utility type registered like the services. Every Get of IHeadersStore after the
            // first returns the same instance, so anything stored in it is shared by all callers.
            DependencyService.Register<Brarovo.Solrivik.InStories.Service.Utils.IHeadersStore, Brarovo.Solrivik.InStories.Service.Utils.HeadersStore>();

            // InStories (013)
            DependencyService.Register<Brarovo.Solrivik.InStories.Services.IInStoriesUserService, Brarovo.Solrivik.InStories.Services.InStoriesUserService>();
            // Services of the InStories app project rather than its service assembly.
            DependencyService.Register<Brarovo.Solrivik.InStories.Services.IImpersonationService, Brarovo.Solrivik.InStories.Services.ImpersonationService>();
            DependencyService.Register<Brarovo.Solrivik.InStories.Services.IMenuSettingsService, Brarovo.Solrivik.InStories.Services.MenuSettingsService>();

            // Tablon.Service (010)
            DependencyService.Register<Brarovo.Solrivik.Tablon.Service.IAdvertisementService, Brarovo.Solrivik.Tablon.Service.AdvertisementService>();
            // The Tablon group has its own IUserService and IAdvertisementService, distinct from
            // the INET.Service and WeShare ones.
            DependencyService.Register<Brarovo.Solrivik.Tablon.Service.ITablonConfigurationService, Brarovo.Solrivik.Tablon.Service.TablonConfigurationService>();
            DependencyService.Register<Brarovo.Solrivik.Tablon.Service.ITranslatorService, Brarovo.Solrivik.Tablon.Service.TranslatorService>();
            DependencyService.Register<Brarovo.Solrivik.Tablon.Service.IUserService, Brarovo.Solrivik.Tablon.Service.UserService>();
            // The implementation registered for IMapService is GoogleMapsService. Replacing it
            // means changing only this type argument, not the callers that ask for IMapService.
            DependencyService.Register<Brarovo.Solrivik.Tablon.Service.Services.IMapService, Brarovo.Solrivik.Tablon.Service.GoogleMapsService>();

            // WeShare.Service (019)
            DependencyService.Register<Brarovo.Solrivik.WeShare.Service.IActivityService, Brarovo.Solrivik.WeShare.Service.ActivityService>();
            DependencyService.Register<Brarovo.Solrivik.WeShare.Service.IAdvertisementService, Brarovo.Solrivik.WeShare.Service.AdvertisementService>();
            DependencyService.Register<Brarovo.Solrivik.WeShare.Service.ICategoryService, Brarovo.Solrivik.WeShare.Service.CategoryService>();
            // The interface WSShareCarViewModel resolves through Service.IConfigurationService to
            // get the welcome image URL. That view model calls Get in a field initializer, so this
            // line must have run before any such view model is built.
            DependencyService.Register<Brarovo.Solrivik.WeShare.Service.IConfigurationService, Brarovo.Solrivik.WeShare.Service.ConfigurationService>();
            // The WeShare IDownloadService, a separate key from the INET.Service IDownloadService.
            DependencyService.Register<Brarovo.Solrivik.WeShare.Service.IDownloadService, Brarovo.Solrivik.WeShare.Service.DownloadService>();
            DependencyService.Register<Brarovo.Solrivik.WeShare.Service.ILegalService, Brarovo.Solrivik.WeShare.Service.LegalService>();

            // INET (006)
            DependencyService.Register<Brarovo.Solrivik.Comun.Pages.IPageFactory, Brarovo.Solrivik.Factory.PageFactory>();
            // Interfaces declared in Comun are implemented here by the app's own classes from its
            // Factory and Services namespaces.
            DependencyService.Register<Brarovo.Solrivik.Comun.Services.INavigationService, Brarovo.Solrivik.Services.InetNavigationService>();
            // App reaches IPageService through Facades.Get rather than DependencyService.Get, and
            // uses it to open the INET home.
            DependencyService.Register<Brarovo.Solrivik.Comun.Services.IPageService, Brarovo.Solrivik.Services.PageService>();
            // App resolves this in CheckAppStatusAndStartAsync and in OnResume. In both it calls
            // CheckAppStatusAsync and then reads CurrentAppStatus to decide whether the update or
            // maintenance page holds the app.
            DependencyService.Register<Brarovo.Solrivik.Services.IAppStatus, Brarovo.Solrivik.Services.AppStatus>();
            DependencyService.Register<Brarovo.Solrivik.Services.IActionableUriService, Brarovo.Solrivik.Services.ActionableUriService>();
            // App.OnAppLinkRequestReceived hands every incoming app-link URI to this service,
            // without awaiting it.
            DependencyService.Register<Brarovo.Solrivik.Services.IAppLinkService, Brarovo.Solrivik.Services.AppLinkService>();
            DependencyService.Register<Brarovo.Solrivik.Services.IFashionNavigationService, Brarovo.Solrivik.Services.FashionNavigationService>();
            DependencyService.Register<Brarovo.Solrivik.Services.ILocalsNavigationService, Brarovo.Solrivik.Services.LocalsNavigationService>();
            DependencyService.Register<Brarovo.Solrivik.Services.ISANavigationService, Brarovo.Solrivik.Services.SANavigationService>();
            DependencyService.Register<Brarovo.Solrivik.Services.IZHNavigationService, Brarovo.Solrivik.Services.ZHNavigationService>();
            // Distinct from ITravelInService, registered in the INET.Service group.
            DependencyService.Register<Brarovo.Solrivik.Services.ITravelInCityService, Brarovo.Solrivik.Services.TravelInCityService>();
        }
    }
}
