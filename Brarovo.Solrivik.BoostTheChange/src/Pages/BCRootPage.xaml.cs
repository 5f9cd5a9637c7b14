/*
 * Hosts the BoostTheChange module in one root page: the constructor keeps a static instance, and
 * each call to OverwriteContent puts a fresh CustomNavigationPage into PageContainer. OpenAsync
 * starts loading the global categories and site languages, places a tab or the home page as the
 * first page, then pushes the detail page that the page type names. Callers register the page on
 * top of the stack as the start of a process or subprocess. PopToLastProcessPage and
 * PopToLastSubprocessPage unwind back to those start pages and run their completion commands.
 * Navigation_Popped drops the last registration once the stack returns to its start page, and
 * replacing the content clears every registration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCRootPage : BCRootPageXaml
    {
        /// <summary>
        /// Set by the constructor, so RootPageInstance returns the most recently constructed root
        /// page.
        /// </summary>
        private static BCRootPage rootPage;
        /// <summary>
        /// Null until the first OpenAsync, which replaces it on every call; pages await it before
        /// reading BCGlobals.CategoryPageItem.
        /// </summary>
        public Task<ObservationCategoryPageItem> LoadGlobalCategoriesTask;

        public CustomNavigationPage CurrentNavigation { get; private set; }
        public static BCRootPage RootPageInstance => rootPage;

        /// <summary>
        /// Used as a stack: the last entry is the innermost process, and each entry holds the page
        /// that was on top of the navigation stack when it was registered.
        /// </summary>
        List<ProcessItem> processStartPages = new List<ProcessItem>();

        private readonly IObservationServiceQL observationServiceQL = DependencyService.Get<IObservationServiceQL>();
        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();
        private static readonly Logger logger = LoggerFactory.GetLogger(typeof(BCRootPage));

        public BCRootPage()
        {
            InitializeComponent();
            rootPage = this;
        }

        /// <summary>
        /// The handlers are detached from the old navigation page before it is disposed so its
        /// events no longer reach this page; the registrations are cleared because their pages
        /// belonged to the old stack.
        /// </summary>
        public void OverwriteContent(Page page)
        {
            if (CurrentNavigation != null)
            {
                CurrentNavigation.Pushed -= Navigation_Pushed;
                CurrentNavigation.Popped -= Navigation_Popped;
                processStartPages = new List<ProcessItem>();
                CurrentNavigation?.Dispose();
            }
            CurrentNavigation = new CustomNavigationPage(page);
            CurrentNavigation.Pushed += Navigation_Pushed;
            CurrentNavigation.Popped += Navigation_Popped;
            PageContainer.Content = CurrentNavigation;
        }

        /// <summary>
        /// Android back: the module's own stack pops first (the hosted CustomNavigationPage); on its
        /// first page the module is left for the INET home, as the navigation bar's Close does.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // When CancelTokensForRequests returns true, the press is consumed and no navigation
            // happens.
            if (CancelTokensForRequests())
            {
                return true;
            }
            // Pages above the root exist, so the press is forwarded to the container content,
            // which OverwriteContent sets to CurrentNavigation.
            if (CurrentNavigation != null && CurrentNavigation.Navigation.NavigationStack.Count > 1)
            {
                return PageContainer.Content.SendBackButtonPressed();
            }
            Facades.Get<IPageService>().OpenInetHome(true);
            return true;
        }

        private void Navigation_Pushed(object sender, NavigationEventArgs e)
        {

        }
        
        /// <summary>
        /// Runs after a pop. If the new top is the start page of the last registration, that entry
        /// is removed; for example, with A registered and B pushed over it, popping B leaves A on
        /// top and drops A's entry. Only one entry is removed per pop.
        /// </summary>
        private void Navigation_Popped(object sender, NavigationEventArgs e)
        {
            // Si el stack está vacío, no hay que eliminar nada
            // Si no estoy en la misma página que el LastOrDefault, no hacer nada
            var currentStackPage = CurrentNavigation.Navigation.NavigationStack.LastOrDefault();
            if (processStartPages.Any() && currentStackPage == processStartPages.LastOrDefault()?.StartPage)
                // Eliminar el item
                processStartPages.Remove(processStartPages.LastOrDefault());
        }

        public void SetBottomSelectedPage(Page page)
        {
            BindingContext.GetNotifications();
            BottomBar.SetSelectedPage(page);
        }

        /// <summary>
        /// Registers whatever page is on top now, so it must run after the page is pushed; it needs
        /// CurrentNavigation, which exists only after OverwriteContent.
        /// </summary>
        public void RegisterProcessFirstPage(ICommand onProcessCompletedCommand = null)
        {

            var pageToRegister = CurrentNavigation.Navigation.NavigationStack.LastOrDefault();

            // Añadir a StartPages
            processStartPages.Add(new ProcessItem
            {
                StartPage = pageToRegister,
                IsSubProcess = false,
                OnProcessCompletedCommand = onProcessCompletedCommand
            });
        }

        /// <summary>
        /// With forcePopToProcess, PopToLastSubprocessPage unwinds to the enclosing process
        /// instead, unless it is called with cancelProcess.
        /// </summary>
        public void RegisterSubprocessFirstPage(ICommand onProcessCompletedCommand = null, bool forcePopToProcess = false)
        {
            var pageToRegister = CurrentNavigation.Navigation.NavigationStack.LastOrDefault();
            processStartPages.Add(new ProcessItem
            {
                StartPage = pageToRegister,
                IsSubProcess = true,
                OnProcessCompletedCommand = onProcessCompletedCommand,
                ForcePopToProcess = forcePopToProcess
            });
        }
        
        /// <summary>
        /// With no registrations this returns without popping anything.
        /// </summary>
        public async Task PopToLastProcessPage()
        {
            var processItem = processStartPages.LastOrDefault();
            if (processItem == null)
                return;
            var currentPage = CurrentNavigation.Navigation.NavigationStack.LastOrDefault();

            // Unwinds trailing subprocess entries from innermost to outermost, running each
            // completion command, until it reaches a process entry or the list is empty.
            while (processItem?.IsSubProcess == true)
            {
                // Llamar al método de finalización del subproceso
                processItem.OnProcessCompletedCommand?.Execute(null);
                processStartPages.Remove(processItem);
                processItem = processStartPages.LastOrDefault();
            }

            // Hasta este punto hemos salido todas las subpages y subprocesos. Ahora volver a la página inicial de la primera cinemática del proceso
            var stack = CurrentNavigation.Navigation.NavigationStack;
            var cantidadElementos = stack.Count;
            // Null when only subprocesses were registered or when the registered page was null;
            // then only the top page is popped.
            var mypage = processItem?.StartPage;
            // El proceso puede no existir, o haber entrado de forma "externa", por lo cual po va a estar controlado
            if (mypage == null)
            {
                // Llamar al método de finalización del subproceso
                processItem?.OnProcessCompletedCommand?.Execute(null);
                // Y sacar solo una página
                await Task.Delay(1000);
                await CurrentNavigation.Navigation.PopAsync(false);
                return;
            }

            var indiceUltimoElemento = cantidadElementos - 1;
            List<Page> pagesToPop = new List<Page>();
            // Walks down from the top to index 1, so the root page is never collected. For
            // example, with a stack of [Home, A, B, C] and A as the start page, C and B are
            // collected, and the entry is removed when A is found. If A is absent, every page but
            // the root is collected and the entry stays.
            for (int i = indiceUltimoElemento; i > 0; i--)
            {
                var elemento = stack[i];
                if (elemento == mypage)
                {
                    processStartPages.Remove(processItem);
                    break;
                }
                pagesToPop.Add(elemento);
            }

            // The top page is skipped here so that the PopAsync below removes it; pages beneath it
            // go without animation, leaving the start page on top. If the start page is itself on
            // top, nothing is removed here and PopAsync pops the start page.
            foreach (var page in pagesToPop)
                if(page != currentPage)
                    CurrentNavigation.Navigation.RemovePage(page);

            // The completion command runs before the delay and the pop.
            processItem?.OnProcessCompletedCommand?.Execute(null);
            await Task.Delay(1000);
            await CurrentNavigation.Navigation.PopAsync(false);
        }
        
        /// <summary>
        /// Takes the last entry whether or not it is marked as a subprocess, and returns if there
        /// is none or it holds no page.
        /// </summary>
        public async Task PopToLastSubprocessPage(bool cancelProcess = false)
        {
            var processItem = processStartPages.LastOrDefault();
            var mypage = processItem?.StartPage;
            if (mypage == null)
                return;

            if (processItem.ForcePopToProcess && !cancelProcess)
            {
                await PopToLastProcessPage();
                return;
            }
            
            // Same unwinding as in PopToLastProcessPage: pages above the start page are collected,
            // and the entry is removed when the start page is found.
            var stack = CurrentNavigation.Navigation.NavigationStack;
            var indiceUltimoElemento = stack.Count - 1;
            List<Page> pagesToPop = new List<Page>();
            for (int i = indiceUltimoElemento; i > 0; i--)
            {
                var elemento = stack[i];
                if (elemento == mypage)
                {
                    processStartPages.Remove(processItem);
                    break;
                }
                pagesToPop.Add(elemento);
            }

            var currentPage = stack.LastOrDefault();
            foreach (var page in pagesToPop)
                if(page != currentPage)
                    CurrentNavigation.Navigation.RemovePage(page);

            // processItem is non-null here, because a null item returned earlier.
            processItem.OnProcessCompletedCommand?.Execute(null);
            await Task.Delay(1000);
            await CurrentNavigation.Navigation.PopAsync(false);
        }

        /// <summary>
        /// Opens BoostTheChange on the given page: the categories and site languages start loading,
        /// the home (or the tab of the page type) becomes the first page, and the page a route
        /// names is pushed over it with its id (param).
        /// </summary>
        public async Task OpenAsync(BoostTheChangePageType pageType, string param = null)
        {
            // The task is assigned before any await, so pages built below can await it. The site
            // languages are loaded without waiting, so BCGlobals.SiteLanguage may still be unset
            // when the first page appears.
            LoadGlobalCategoriesTask = LoadGlobalCategoriesAsync();
            LoadSiteLanguagesAsync();

            // Tab page types return right after replacing the content and do not wait for the
            // categories; any failure is seen only by code that awaits LoadGlobalCategoriesTask.
            switch (pageType)
            {
                case BoostTheChangePageType.EXPLORE:
                    OverwriteContent(new BCExplorePage { BindingContext = new BCExploreViewModel(), IsComingFromBottomBar = true });
                    return;
                case BoostTheChangePageType.ACTIVITY:
                    OverwriteContent(new BCActivityPage { BindingContext = new BCActivityViewModel(true) });
                    return;
                case BoostTheChangePageType.NOTIFICATIONS:
                    OverwriteContent(new BCActivityPage { BindingContext = new BCActivityViewModel(false) });
                    return;
            }

            // Every other page type gets the home page as its root, so going back from the pushed
            // page returns to home.
            OverwriteContent(new BCHomePage { BindingContext = new BCHomeViewModel() });

            // A project item takes its category from the global categories when it is built.
            await LoadGlobalCategoriesTask;
            // Page types not matched below leave page null, and only the home page is shown.
            Page page = null;
            switch (pageType)
            {
                case BoostTheChangePageType.OBSERVATION_SINGLE_DETAIL:
                    page = new BCSingleObservationDetailPage { BindingContext = new BCSingleObservationDetailViewModel(param) };
                    break;
                case BoostTheChangePageType.OBSERVATION_DETAIL:
                    page = new BCObservationDetailPage(false) { BindingContext = new BCObservationDetailViewModel(param) };
                    break;
                case BoostTheChangePageType.IDEA_SINGLE_DETAIL:
                    page = new BCSingleIdeaDetailPage { BindingContext = new BCSingleIdeaDetailViewModel(param) };
                    break;
                case BoostTheChangePageType.IDEA_DETAIL:
                    page = new BCIdeaDetailPage { BindingContext = new BCIdeaDetailViewModel(param) };
                    break;
                case BoostTheChangePageType.PROJECT:
                    // The projects list does not use param.
                    page = new BCProjectsPage { BindingContext = new BCProjectsViewModel() };
                    break;
                // A participation is shown from its project, so its route opens the project.
                case BoostTheChangePageType.PROJECT_DETAIL:
                case BoostTheChangePageType.PARTICIPATION_DETAIL:
                    page = new BCProjectDetailPage { BindingContext = new BCProjectDetailViewModel(param) };
                    break;
            }

            if (page != null)
            {
                await CurrentNavigation.PushAsync(page, false);
            }
        }

        /// <summary>
        /// The global categories: every page waits for this task before showing categories.
        /// </summary>
        private async Task<ObservationCategoryPageItem> LoadGlobalCategoriesAsync()
        {
            var config = new ServiceConfiguration { RetryToast = true, RetryModal = false };
            string categoryStructureId = ConfigurationFacade.Configuration.BoostTheChange["categoryStructureId"].ToString();
            // No exception handling here, so a failed request faults LoadGlobalCategoriesTask for
            // its awaiters and leaves BCGlobals.CategoryPageItem unchanged.
            var categories = await observationServiceQL.GetCategories(new CategoryRequest(categoryStructureId), config);
            // Stores the wrapped categories globally and also returns the raw result through the
            // task.
            BCGlobals.CategoryPageItem = new CategoryPageItem(categories);
            return categories;
        }

        /// <summary>
        /// The languages the site accepts; contents are published in the app language when the
        /// site accepts it, else in the site's default language.
        /// </summary>
        private async void LoadSiteLanguagesAsync()
        {
            try
            {
                string siteId = ConfigurationFacade.Configuration.BoostTheChange["siteId"].ToString();
                var site = await translateService.GetSiteLanguages(new BCSiteLanguagesRequest(siteId));
                BCGlobals.SiteAcceptedLanguages = new BCSiteLanguageItem(site);
                // The locale is turned into an underscore form before lookup; for example, "es-ES"
                // becomes "es_ES".
                BCGlobals.SiteLanguage = BCGlobals.SiteAcceptedLanguages.GetLanguage(LocalizeService.GetLocale().Replace('-', '_'));
            }
            catch (Exception e)
            {
                logger.WriteLine(e);
            }
        }

        public void ShowBottomMenu()
        {
            ViewModel.IsBottomBarVisible = true;
        }

        public void HideBottomMenu()
        {
            ViewModel.IsBottomBarVisible = false;
        }

        public void ShowPicker(ObservableCollection<RootPickerItem> rootPickerItems)
        {
            PickerLayout.ItemsSource = rootPickerItems;
            // 25 plus 56 for each item plus 40; for example, three items give 25 + 168 + 40 = 233.
            PickerGrid.HeightRequest = 25 + rootPickerItems.Count * 56 + 40;
            ViewModel.IsPickerVisible = true;
        }

        public void HidePicker()
        {
            ViewModel.IsPickerVisible = false;
            // The items are released after the picker is hidden; ShowPicker sets them again on the
            // next call.
            PickerLayout.ItemsSource = null;
        }
    }
}
