/*
 * Backs a candidate sign-up form. It holds the typed personal data and password, checks the
 * password against four rules and the email against a pattern, and drives a chain of pickers:
 * choosing a market loads regions, a region loads provinces, and a province loads cities from
 * ICandidatesService. Construction starts loading the market and phone-prefix lists. The send
 * command marks the form as submitted, validates every field and selection, posts a
 * CandidateRegisterFilter built from them, and reports the outcome in a popup. Each load and the
 * send run as unawaited tasks, so lists fill in after the setter or command that started them has
 * returned.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class RegisterCandidateViewModel : Comun.ViewModels.BaseViewModel
    {
        private ICandidatesService candidateService = DependencyService.Get<ICandidatesService>();

        /// <summary>
        /// This is the length threshold for MinimumCharactersNumberRule. Setting it raises only its
        /// own change notice, so the rule properties refresh on the next PassWord change.
        /// </summary>
        private int minimumLengthPassword = 9;
        public int MinimumLengthPassword {
            get { return minimumLengthPassword; }
            set
            {
                SetProperty<int>(ref minimumLengthPassword, value);
            }
        }

        private string userName;
        private string userMail;
        private string password;
        private string name;
        private string surname;
        private string phone;

        public string UserName
        {
            get => userName;
            set => SetProperty<string>(ref userName, value);
        }
        public string UserMail
        {
            get => userMail;
            set => SetProperty<string>(ref userMail, value);
        }
        public string PassWord
        {
            get => password;
            set
            {
                SetProperty<string>(ref password, value);
                // This runs after SetProperty, so the rule getters read the new password when the
                // view queries them again.
                UpdatePasswordRules();
            }
        }
        public string Name
        {
            get => name;
            set => SetProperty<string>(ref name, value);
        }
        public string Surname
        {
            get => surname;
            set => SetProperty<string>(ref surname, value);
        }
        public string Phone
        {
            get => phone;
            set => SetProperty<string>(ref phone, value);
        }

        private CandidatesRegisterDataItem selectedMarket;
        private ObservableCollection<CandidatesRegisterDataItem> marketItems;

        private CandidatesRegisterDataItem selectedRegion;
        private ObservableCollection<CandidatesRegisterDataItem> regionItems;

        private CandidatesRegisterDataItem selectedProvincia;
        private ObservableCollection<CandidatesRegisterDataItem> provinciasItems;


        private CandidatesRegisterDataItem selectedCity;
        private ObservableCollection<CandidatesRegisterDataItem> cityItems;

        private CandidatesRegisterDataItem selectedPrefix;
        private ObservableCollection<CandidatesRegisterDataItem> prefixItems;

        private bool isSummited;


        public CandidatesRegisterDataItem SelectedMarket
        {
            get => selectedMarket;
            set 
            { 
                SetProperty<CandidatesRegisterDataItem>(ref selectedMarket, value); 
                // Assigning a blank item runs the SelectedRegion setter, which calls
                // loadProvincias. That method asks the service for provinces only when the item
                // carries an ItemId. Either way, the previous region stops being selected before
                // the new market's regions load.
                SelectedRegion = new CandidatesRegisterDataItem();
                if (selectedMarket != null)
                {
                    // This starts without being awaited; RegionItems is replaced once the service
                    // answers.
                    loadRegiones();
                }
            }
        }
        public ObservableCollection<CandidatesRegisterDataItem> MarketItems
        {
            get => marketItems;
            set
            {
                SetProperty<ObservableCollection<CandidatesRegisterDataItem>>(ref marketItems, value);
                // This writes the backing field directly, so the region is cleared without a
                // change notice and without the province chain in the SelectedRegion setter.
                selectedRegion = null;
            }
        }

        public CandidatesRegisterDataItem SelectedRegion
        {
            get => selectedRegion;
            set 
            { 
                SetProperty<CandidatesRegisterDataItem>(ref selectedRegion, value); 
                // A null region clears the province, which in turn clears the city. A non-null
                // region, even a blank one, goes to loadProvincias, whose own check decides
                // whether a request is made.
                if (selectedRegion != null)
                {
                    loadProvincias();
                }
                else
                {
                    SelectedProvincia = null;
                }
            }
        }

        public ObservableCollection<CandidatesRegisterDataItem> RegionItems
        {
            get => regionItems;
            set => SetProperty<ObservableCollection<CandidatesRegisterDataItem>>(ref regionItems, value);
        }

        public CandidatesRegisterDataItem SelectedProvincia
        {
            get => selectedProvincia;
            set 
            { 
                SetProperty<CandidatesRegisterDataItem>(ref selectedProvincia, value); 
                // The same pattern applies one level down: null clears the city, and anything else
                // goes to loadCities.
                if (selectedProvincia != null)
                {
                    loadCities();
                } 
                else
                {
                    SelectedCity = null;
                }
            }
        }

        public ObservableCollection<CandidatesRegisterDataItem> ProvinciasItems
        {
            get => provinciasItems;
            set => SetProperty<ObservableCollection<CandidatesRegisterDataItem>>(ref provinciasItems, value);
        }

        public CandidatesRegisterDataItem SelectedCity
        {
            get => selectedCity;
            // The city is the last level of the chain, so setting it loads nothing further.
            set => SetProperty<CandidatesRegisterDataItem>(ref selectedCity, value);
        }

        public ObservableCollection<CandidatesRegisterDataItem> CityItems
        {
            get => cityItems;
            set => SetProperty<ObservableCollection<CandidatesRegisterDataItem>>(ref cityItems, value);
        }

        public CandidatesRegisterDataItem SelectedPrefix
        {
            get => selectedPrefix;
            set => SetProperty<CandidatesRegisterDataItem>(ref selectedPrefix, value);
        }

        public ObservableCollection<CandidatesRegisterDataItem> PrefixItems
        {
            get => prefixItems;
            set => SetProperty<ObservableCollection<CandidatesRegisterDataItem>>(ref prefixItems, value);
        }

        public bool IsSummited
        {
            get => isSummited;
            // This is set at the start of every send attempt, before validation, and nothing here
            // resets it.
            set => SetProperty<bool>(ref isSummited, value);
        }

        public bool FulfillsPasswordRules
        {
            // This is true only when all four rules hold. For example, Abcdefgh1 passes (9
            // characters, a lowercase letter, an uppercase letter and a digit), while abcdefgh1
            // fails the uppercase rule.
            get => MinimumCharactersNumberRule && OneLowercaseRule && OneUppercaseRule && OneNumberRule;
        }
        public bool MinimumCharactersNumberRule
        {
            // With a null password the lifted comparison (null >= 9) is false, so the rule fails
            // instead of throwing.
            get => PassWord?.Length >= MinimumLengthPassword;
        }
        public bool OneLowercaseRule
        {
            // The == true comparison turns the null that ?. yields for a missing password into
            // false. Char.IsLower accepts any Unicode lowercase letter, not only a to z.
            get => PassWord?.ToCharArray().Any(c => Char.IsLower(c)) == true;
        }
        public bool OneUppercaseRule
        {
            get => PassWord?.ToCharArray().Any(c => Char.IsUpper(c)) == true;
        }
        public bool OneNumberRule
        {
            // Char.IsDigit counts any Unicode decimal digit, not only 0 to 9.
            get => PassWord?.ToCharArray().Any(c => Char.IsDigit(c)) == true;
        }
        /// <summary>
        /// The rule properties are computed and have no setters, so their changes must be announced
        /// by name. FulfillsPasswordRules is raised after the rules it combines.
        /// </summary>
        private void UpdatePasswordRules()
        {
            OnPropertyChanged("MinimumCharactersNumberRule");
            OnPropertyChanged("OneLowercaseRule");
            OnPropertyChanged("OneUppercaseRule");
            OnPropertyChanged("OneUppercaseRule");
            OnPropertyChanged("OneNumberRule");
            OnPropertyChanged("FulfillsPasswordRules");
        }


        private ICommand sendCommand;
        public ICommand SendCommand
        {
            get => sendCommand;
            set
            {
                SetProperty<ICommand>(ref sendCommand, value);
            }
        }

        /// <summary>
        /// The local part is either a quoted string or dot-separated characters that start and end
        /// with a letter or digit and never contain two dots in a row. The domain is either a
        /// bracketed dotted IPv4-style literal or labels ending in a 2 to 24 character top level.
        /// IgnoreCase lets a-z match capitals too.
        /// </summary>
        const string emailRegex =
            @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

        public RegisterCandidateViewModel() : base(null)
        {
            // The command is wired before Initialize starts. Initialize is not awaited, so the
            // market and prefix lists stay null until the service calls finish.
            SendCommand = new Command(SendCommandHandler);
            Initialize();
        }

        private async Task SendAsync()
        {
            // This is set before CanRegister, so a rejected attempt still counts as submitted.
            IsSummited = true;
            if(!CanRegister())
                return;
            try
            {
                // Every id comes from the current selections, which CanRegister has just required
                // to be non-null.
                CandidateRegisterFilter filter = new CandidateRegisterFilter();
                filter.Apellido = Surname;
                filter.Nombre = Name;
                filter.Password = PassWord;
                filter.Email = UserMail;
                filter.Telefono = Phone;
                filter.CiudadId = SelectedCity?.ItemId;
                filter.MercadoId = SelectedMarket?.ItemId;
                filter.PrefijoId = SelectedPrefix?.ItemId;
                filter.ProvinciaId = SelectedProvincia?.ItemId;
                filter.RegionId = SelectedRegion?.ItemId;

                // Any exception from this call lands in the catch below and shows the generic
                // error popup.
                CandidateUser response = await candidateService.RegisterCandidate(filter);
                var c = response?.Data;

                if (response == null)
                {
                    // A null response is routed into the catch, so it gets the same generic error
                    // as a thrown service exception.
                    throw new Exception();
                }
                else if (response.Exception != null)
                {
                    // A reported exception takes priority over the HTTP code: the title shows the
                    // code and the body shows the translated exception.
                    PopupUtils.ShowMessage(Navigation,
                        String.Format(TextResources.popup_title_error_code, response.HttpCode),
                        CandidatesUtils.ExceptionCodeTranslation(response.Exception),
                        TypePopupEnum.ERROR,
                        false);
                }
                else if (response.HttpCode == "200")
                {
                    // Success is recognised only by the exact string "200". Any other code without
                    // an exception falls through to the error branch below.
                    PopupUtils.ShowMessage(Navigation,
                        TextResources.inet_candidates_area,
                        TextResources.inet_candidates_register,
                        TypePopupEnum.INFO,
                        false);
                }
                else
                {
                    PopupUtils.ShowMessage(Navigation,
                        String.Format(TextResources.popup_title_error_code, response.HttpCode),
                        TextResources.inet_candidates_register_error,
                        TypePopupEnum.ERROR,
                        false);
                }
            }
            catch (Exception)
            {
                PopupUtils.ShowMessage(Navigation,
                    TextResources.popup_title_error,
                    TextResources.inet_candidates_register_error,
                    TypePopupEnum.ERROR,
                    false);
            }
        }

        private bool CanRegister()
        {
            // Every text field must contain non-whitespace characters, the email must match the
            // pattern, and the password must meet all four rules. All five selections must be
            // non-null with an ItemId, so the blank items placed by the picker chain pass only if
            // they carry an ItemId.
            return
                !string.IsNullOrWhiteSpace(Name) &&
                !string.IsNullOrWhiteSpace(Surname) &&
                !string.IsNullOrWhiteSpace(PassWord) &&
                !string.IsNullOrWhiteSpace(UserMail) &&
                !string.IsNullOrWhiteSpace(UserMail) &&
                IsValidMail() &&
                SelectedCity != null && SelectedCity.ItemId != null &&
                FulfillsPasswordRules &&
                SelectedMarket != null && SelectedMarket.ItemId != null
                && SelectedPrefix != null && SelectedPrefix.ItemId != null 
                && SelectedProvincia != null && SelectedProvincia.ItemId != null 
                && SelectedRegion != null && SelectedRegion.ItemId != null
                ;
        }

        private bool IsValidMail()
        {
            // A null or empty address counts as valid here; CanRegister rejects it separately. The
            // match is limited to 250 ms, after which .NET throws RegexMatchTimeoutException.
            return string.IsNullOrEmpty(UserMail) || Regex.IsMatch(UserMail, emailRegex, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
        }

        private async Task Initialize()
        {
            // Markets load first, then prefixes, one after the other. A null service reply becomes
            // an empty list rather than a null collection.
            CandidatesRegisterItem current = await candidateService.GetMarketsCandidate();
            MarketItems = new ObservableCollection<CandidatesRegisterDataItem>(current?.Data ?? Enumerable.Empty<CandidatesRegisterDataItem>());

            current = await candidateService.GetPrefijosCandidate();
            PrefixItems = new ObservableCollection<CandidatesRegisterDataItem>(current?.Data ?? Enumerable.Empty<CandidatesRegisterDataItem>());
        }

        private async Task loadRegiones()
        {
            // The guard skips blank or missing markets, so the blank items set by the picker chain
            // cause no service call.
            if (SelectedMarket != null && SelectedMarket.ItemId != null)
            {
                CandidatesRegisterItem current = await candidateService.GetRegionsMarketCandidate(SelectedMarket.ItemId);
                ObservableCollection<CandidatesRegisterDataItem> oC = new ObservableCollection<CandidatesRegisterDataItem>(current?.Data ?? Enumerable.Empty<CandidatesRegisterDataItem>());
                RegionItems = new ObservableCollection<CandidatesRegisterDataItem>(oC);
                // This writes the backing field directly, so the region is reset without running
                // the SelectedRegion setter and its province load.
                selectedRegion = new CandidatesRegisterDataItem();
                // A blank province, via its setter, leaves the province list unchanged and resets
                // the city through the cascade; the city is also reset explicitly on the next
                // line.
                SelectedProvincia = new CandidatesRegisterDataItem();
                SelectedCity = new CandidatesRegisterDataItem();
            }                       
        }

        private async Task loadProvincias()
        {
            if (SelectedRegion != null && SelectedRegion.ItemId != null)
            {
                // This is the same flow one level down: fetch provinces for the region, replace
                // the list, and reset the province and city selections.
                CandidatesRegisterItem current = await candidateService.GetProvinciasCandidate(SelectedRegion.ItemId);
                ObservableCollection<CandidatesRegisterDataItem> oC = new ObservableCollection<CandidatesRegisterDataItem>(current?.Data ?? Enumerable.Empty<CandidatesRegisterDataItem>());
                ProvinciasItems = new ObservableCollection<CandidatesRegisterDataItem>(oC);
                SelectedProvincia = new CandidatesRegisterDataItem();
                SelectedCity = new CandidatesRegisterDataItem();
            }                      
        }

        private async Task loadCities()
        {
            if (SelectedProvincia != null && SelectedProvincia.ItemId != null)
            {
                // This fetches cities for the chosen province and replaces CityItems; only the
                // city selection is reset, because nothing sits below it.
                CandidatesRegisterItem current = await candidateService.GetCitiesCandidate(SelectedProvincia.ItemId);
                ObservableCollection<CandidatesRegisterDataItem> oC = new ObservableCollection<CandidatesRegisterDataItem>(current?.Data ?? Enumerable.Empty<CandidatesRegisterDataItem>());
                CityItems = new ObservableCollection<CandidatesRegisterDataItem>(oC);
                SelectedCity = new CandidatesRegisterDataItem();
            }                      
        }        

        private void SendCommandHandler()
        {
            // SendAsync is started and not awaited, so the command returns at once. Its outcome is
            // shown only through the popups inside SendAsync.
            SendAsync().ConfigureAwait(false);
        }
    }
}
