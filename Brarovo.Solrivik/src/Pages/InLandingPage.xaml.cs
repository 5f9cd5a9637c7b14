/*
 * Code-behind for a landing page that shows stored promotions as a swipeable card carousel. When
 * the page appears, it either only fires a connected landing navigation emitter, or it refreshes
 * view-model data, registry and status info, rebuilds the cards from stored promotions and, on the
 * startup pass, routes to the onboarding slider or the stories request. GetStories gets the device
 * UID, calls a tracking repository with it and reads the response to open a story viewer, show an
 * alert or show a toast. The card list kept in _cardsManager is shared by carousel rewinding, tab
 * checks and pass downloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Constantes.ScriptActions;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Helpers;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Model.Enums;
using Brarovo.Solrivik.Services.Dependency;
using Brarovo.Solrivik.Services.HelperService;
using Brarovo.Solrivik.Services.Itxpkpass;
using Brarovo.Solrivik.Services.Promotion;
using Brarovo.Solrivik.Services.Storage;
using Brarovo.Solrivik.Services.User;
using Brarovo.Solrivik.Services.Version;
using Brarovo.Solrivik.ViewModels;
using Brarovo.Solrivik.ViewModels.PageModels;
using Brarovo.Daldanex.Plugin.Pkpass.Abstractions;
using Brarovo.Daldanex.PushManager;
using Brarovo.Daldanex.PushManager.Abstractions;
using Plugin.DeviceInfo;
using PanCardView;
using Plugin.PushNotification;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Toasts.Forms.Plugin.Abstractions;
using WeShare.Model;
using WeShare.Model.Donacion;
using WeShare.Service.Repository;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlFilePath("Pages/InLanding/InLandingPage.xaml")]
    public partial class InLandingPage : InLandingPageXaml
    {
        #region Variables y Propiedades

        /// <summary>
        /// Holds the PlayOption of the last promotion given to SetCurrentObject, set only when that
        /// option is not blank.
        /// </summary>
        private string _urlDestinationScript;
        /// <summary>
        /// Holds the card list (NombreLandings) rebuilt by CheckPkPasses and read by positioning,
        /// tab and download code, plus the current and previous positions that MoveTabs compares.
        /// </summary>
        private CardsManager _cardsManager;
        /// <summary>
        /// Set from a Promotion in SetCurrentObject and cleared by CleanComunicado.
        /// </summary>
        private CardViewModel _currentComunicado;
        /// <summary>
        /// Last result of GetStorageComunicados; CheckPkPasses builds the cards from it.
        /// </summary>
        private List<Promotion> _storageComunicados;

        /// <summary>
        /// Set only when SetCurrentObject is called with T exactly PkPassInfo; GetPkPass returns
        /// it.
        /// </summary>
        private PkPassInfo _currentPkPass;
        private IPromotionService _promotionService;

        /// <summary>
        /// Reset to zero on every appearance that is not cut short by the emitter.
        /// </summary>
        private int _countToPkPass;

        private bool _firstTime;
        /// <summary>
        /// When true on appearing, version info is fetched and preferences are checked once, then
        /// the flag is cleared.
        /// </summary>
        private bool _firstTimeOnStart;
        /// <summary>
        /// False until the first appearance; later appearances rewind the carousel.
        /// </summary>
        private bool _panCardViewFirstLoad;
        /// <summary>
        /// While false, GetPreferences closes an open OnboardingPage_4 popup before pushing the
        /// slider.
        /// </summary>
        private bool _isGettingPreferences;

        private double _menuButtonX;

        #endregion

        #region Constructor

        public InLandingPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Métodos privados

        protected override void OnAppearing()
        {
            AnimationHelper.ButtonAnimationTimer();

            // A connected emitter takes over the appearance: it is fired and its token source
            // reset, and the refresh, card rebuild and base.OnAppearing are all skipped.
            if (BBInetInit.NavLandingEmitter.IsConnected)
            {
                BBInetInit.NavLandingEmitter.Emit();
                BBInetInit.NavLandingEmitter.ResetTokenSource();
                return;
            }

            ViewModel.RefreshDataTask();

            BBInetInit.BBInetAppServiceProxy.RegistryService.GetRegistryInfo();
            BBInetInit.BBInetAppServiceProxy.StatusService.GetBBInetStatus();

            // Cards are rebuilt before the carousel is rewound, because SetPanCardViewPosition
            // counts NombreLandings.
            CheckPkPasses();

            NavigationBar.DisableBack();

            // The first appearance only sets the flag, so the carousel is rewound from the second
            // appearance on.
            if (_panCardViewFirstLoad)
            {
                SetPanCardViewPosition();
            }
            else
            {
                _panCardViewFirstLoad = true;
            }

            var main = BBInetInit.PageProxyService.MainPage as MainPage;

            if (main != null)
            {
                main.ActivateMenuButton();

                main.HideESButton();
            }

            _countToPkPass = 0;
            loadingPortada.IsRunning = true;

            // Startup path: GetPreferences runs only when the stored VersionInfo has ShowInfo
            // false.
            if (_firstTimeOnStart)
            {
                ViewModel.VersionService.GetInfo();

                var version = ViewModel.InetStorageService.GetInstance<VersionInfo>();

                if (!version.ShowInfo) GetPreferences();

                _firstTimeOnStart = false;
            }
            else
            {
                if (!_firstTime || _cardsManager.NombreLandings == null) ViewModel.RefreshDataTask();

                _firstTime = false;
            }


            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Fires the emitter on every disappearance and turns off the main menu button that
            // OnAppearing turned on.
            BBInetInit.NavLandingEmitter.Emit();

            var main = BBInetInit.PageProxyService.MainPage as MainPage;

            if(main != null)
            {
                main.DesactivateMenuButton();
            }

            base.OnDisappearing();
        }

        /// <summary>
        /// Rewinds the carousel by calling MoveToPreviousItem once per card with a 100 ms pause,
        /// e.g. 4 cards give 4 moves over about 400 ms; with no list or a single card nothing
        /// moves. The BindingContext is then replaced by a new CardViewModel.
        /// </summary>
        private async void SetPanCardViewPosition()
        {
            if (_cardsManager.NombreLandings == null) return;

            if (_cardsManager.NombreLandings.Count <= 1) return;

            for (int i = _cardsManager.NombreLandings.Count - 1; i >= 0; i--)
            {
                panCardView.MoveToPreviousItem(true);

                await System.Threading.Tasks.Task.Delay(100);
            }

            BindingContext = new CardViewModel();
        }

        private void FillInfoButtonLabel()
        {
            var localizationService =
                DependencyService.Get<ILocalizationService>(Xamarin.Forms.DependencyFetchTarget.GlobalInstance);

            var userStorage = localizationService.GetLanguageCountry();
            // Takes the part after the underscore of the upper-cased language-country value, e.g.
            // "es_es" becomes "ES_ES" and then "ES", and matches it against the keys
            // case-insensitively.
            var country = userStorage.ToUpper().Split('_')[1];
            var infoBtn = InetSettings.InfoTextButtonByCountry.FirstOrDefault(i => i.Key.ToUpper() == country);

            // A lookup that finds no text leaves the label unchanged.
            if (infoBtn.Value != null)
            {
                LblInfoButton.Text = infoBtn.Value;
                return;
            }
        }

        #endregion

        #region Metodos públicos

        public void CleanComunicado()
        {
            _currentComunicado = null;
        }

        /// <summary>
        /// Returns true only when the main page is a MainPage, the card list exists and the current
        /// position is past the previous one, e.g. current 3 and previous 2 give true, 2 and 2 give
        /// false.
        /// </summary>
        public bool MoveTabs(bool next)
        {
            var top = App.Current.MainPage as MainPage;

            if (top == null)
                return false;

            if (_cardsManager.NombreLandings == null)
                return false;

            if (_cardsManager.CurrentPosition > _cardsManager.PreviousPosition)
                return true;

            return false;
        }

        public override void SetCurrentObject<T>(T obj)
        {
            // The Promotion check uses is, so subclasses match, while the PkPassInfo check below
            // compares typeof(T) exactly, so a PkPassInfo passed under a base type T is not
            // stored.
            if (obj is Promotion)
            {
                var p = obj as Promotion;

                _currentComunicado = new CardViewModel(p);

                // With a blank PlayOption the card is still set, but the script URL and
                // CheckCurrentObject are skipped.
                if (!string.IsNullOrWhiteSpace(p.PlayOption))
                {
                    _urlDestinationScript = p.PlayOption;

                    CheckCurrentObject(p);
                }
            }

            if (typeof(T) == typeof(PkPassInfo))
                _currentPkPass = obj as PkPassInfo;
        }

        public PkPassInfo GetPkPass()
        {
            return _currentPkPass;
        }

        public void CheckPkPasses(bool fromSurprise = false)
        {
            // Without a PromotionService the cards are left as they are.
            if (BBInetInit.BBInetAppServiceProxy.PromotionService != null)
            {
                _storageComunicados = BBInetInit.BBInetAppServiceProxy.PromotionService.GetStorageComunicados();

                // Before the rebuild, viewed dates on the current cards are copied onto the stored
                // promotions with the same Id, so the new CardViewModels built from storage carry
                // those dates.
                if (fromSurprise)
                {
                    if (_cardsManager.NombreLandings != null && _storageComunicados != null)
                    {
                        var lastViewedPromotions = _cardsManager.NombreLandings.FindAll(x => x.FechaCuadernoVisto != null);

                        lastViewedPromotions.ForEach(x =>
                        {
                            var storagepkpass = _storageComunicados.FirstOrDefault(y => y.Id == x.Id);

                            if(storagepkpass != null)
                            {
                                storagepkpass.FechaCuadernoVisto = x.FechaCuadernoVisto;
                            }
                        });
                    }
                }

                if (_storageComunicados != null && items != null)
                {
                    // The cards are created afresh from storage and set as the ItemsSource before
                    // both sorts run.
                    _cardsManager.NombreLandings = new List<CardViewModel>();

                    _storageComunicados.ForEach(p =>
                    {
                        var item = new CardViewModel(p);

                        _cardsManager.NombreLandings.Add(item);
                    });
                    items.ItemsSource = _cardsManager.NombreLandings;

                    InetSettings.Ordenar(items.ItemsSource);

                    InetSettings.OrdenarAuxiliar(_cardsManager.NombreLandings);
                }
            }
        }

        public void GetPreferences()
        {
            // An empty stored value for the promotion preference key means the preference is not
            // saved yet; the slider is shown and "Promotion" is saved, unless the surprise is
            // open. Otherwise stories are requested.
            if (Preferences.Get(BBInetInit.BBInetAppServiceProxy.PromotionService.PromotionPreferenceKey, "") == "")
            {
                if (((App)Application.Current).SurpriseIsOpen)
                    return;
                if (!_isGettingPreferences)
                {
                    var onboarding = PopupNavigation.Instance.PopupStack.LastOrDefault(p => p.GetType() == typeof(OnboardingPage_4));

                    if (onboarding != null)
                        Navigation.RemovePopupPageAsync(onboarding);
                }

                Navigation.PushModalAsync(new Slider());
                new BBInetProxy().PromotionService.GuardarPreferencia("Promotion");
            }
            else
            {
                GetStories();
            }
        }

        public async void GetStories()
        {
            var DeviceInfoService =
                DependencyService.Get<IDeviceInfoService>(Xamarin.Forms.DependencyFetchTarget.GlobalInstance);

            DeviceInfoService.GetUID(async guid =>
            {
                // The device UID fills the {UUID} placeholder of the stories URL.
                var url = WsUrlConstants.StoriesDevice.Replace("{UUID}", guid);

                var method = url.Contains("?rootId={ROOTID}");

                TrackingUserSegmentationRepository repository = null;

                // When the URL has the rootId query, the user is updated with the InComerciosPath
                // before the call and the repository's default timeout is kept; otherwise the
                // timeout is set to 35.
                if (method)
                {
                    await BBInetInit.BBInetAppServiceProxy.UserService.UpdateUser(App.globalPaths.InComerciosPath);

                    repository = new TrackingUserSegmentationRepository
                    {
                        SendRequest = url
                    };

                    await repository.CallAsync();
                }
                else
                {
                    repository = new TrackingUserSegmentationRepository
                    {
                        Timeout = 35,
                        SendRequest = url
                    };

                    await repository.CallAsync();
                }

                // The response checks run in order and each one ends the flow: a "false" status, a
                // typed story page with stories from GetResponse (opens the viewer), a string
                // message, then, for HTTP 200, the success flag and the response type.
                if (repository.Status == "false")
                {
                    await App.Current.MainPage.DisplayAlert(Titles.Coincidencia,
                        ScriptErrorConstants.DispositivoNoRegistrado, Titles.Cerrar);

                    return;
                }

                var repositoryResponse = repository.GetResponse<StoryBbInetPage>();

                if (repositoryResponse != null && repositoryResponse.Stories != null && repositoryResponse.Stories.Length > 0)
                {
                    await Navigation.PushModalAsync(new InStoryPage(repositoryResponse));

                    return;
                }

                var strResponse = repository.GetResponse<string>();

                if (strResponse != null)
                {
                    await App.Current.MainPage.DisplayAlert(Titles.Coincidencia, strResponse, Titles.Cerrar);

                    return;
                }

                // Reached only when the status is not "false" and neither a story page with
                // stories nor a string came back.
                if (repository.HttpResult.Code == 200)
                {
                    if (repository.Success == false)
                    {
                        await App.Current.MainPage.DisplayAlert(Titles.Atencion, ScriptErrorConstants.CookieNotFound,
                            Titles.Cerrar);

                        return;
                    }

                    var resp = repository.Response;
                    // A response of any other type gives null here and is reported as an
                    // unregistered device.
                    var response = resp as StoryBbInetPage;

                    if (response == null)
                    {
                        await App.Current.MainPage.DisplayAlert(Titles.Coincidencia,
                            ScriptErrorConstants.DispositivoNoRegistrado, Titles.Cerrar);

                        return;
                    }

                    if (response.Stories != null && response.Stories.Length > 0)
                    {
                        await Navigation.PushModalAsync(new InStoryPage(response));
                    }
                    else
                    {
                        // A story page with no stories shows a non-dismissable toast instead of
                        // the viewer.
                        var options = new ToastOptions
                        {
                            Title = "",
                            IsDismissable = false,
                            Description = ScriptErrorConstants.ContenidoNotFound,
                            BackgroundColor = Color.FromHex("#55D7D1"),
                            Icon = Icons.ICON_BIENVENIDA,
                        };

                        DependencyService.Get<IToastsService>().CreateToast(options);
                    }
                }
            });
        }

        public async void downloadCard(string _name)
        {
            // The navigation service is pointed at this page's Navigation before the pass is added
            // by name from the current card list.
            var navService = DependencyService.Get<INavigationService>(Xamarin.Forms.DependencyFetchTarget.GlobalInstance);
            navService.SetNavigation(Navigation);

            await PkPassHelper.AddPkPassByName(_name, _cardsManager.NombreLandings);
        }
        #endregion

    }
}
