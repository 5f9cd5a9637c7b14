/*
 * Drives a form for creating or editing an advertisement: it loads an existing record, fills the
 * pickers, maps the user's choices back into a save request and manages the photo gallery.
 * InitializeForm fetches the record when AdvertisementId is set; otherwise Advertisement must
 * already be assigned. It then refreshes the category detail, and after that it fills the type,
 * language, country and currency pickers and the form side by side. Advertisement is the record
 * that was loaded or last saved, AdvertisementForm is the outgoing request, and Images holds the
 * gallery shown on screen. Submitting validates the inputs, copies the selections and the image
 * changes into AdvertisementForm, saves it and reloads the form from the saved result. Picking a
 * photo from the camera or the gallery adds the bytes to Images and opens the gallery editor.
 */
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.ContentViews;
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.Service;
using Brarovo.Solrivik.Tablon.Service.Model;
using Brarovo.Solrivik.Tablon.Utils;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Position = Xamarin.Forms.Maps.Position;
using static Xamarin.Essentials.Permissions;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBAdvertisementFormViewModel : TBBaseViewModel
    {
        /// <summary>
        /// Each loader and handler writes caught exceptions here rather than letting them reach the
        /// view.
        /// </summary>
        Logger Log = LoggerFactory.GetLogger(typeof(TBAdvertisementFormViewModel));

        private AdvertisementForm advertisementForm;
        /// <summary>
        /// Set to true only after a new advertisement has been published, not after an edit is
        /// saved.
        /// </summary>
        public bool GoBackToHome { get; set; }

        /// <summary>
        /// Source record for the form. Its Category.Id is read by LoadCategoryDetail, so it must be
        /// non-null before InitializeForm runs when no AdvertisementId is set.
        /// </summary>
        public Advertisement Advertisement { get; set; }

        /// <summary>
        /// Geocoding and map helper used by AddressCompleted. It must be assigned before
        /// AddressCompleted runs while ShowMap is true.
        /// </summary>
        public TBAdvertisementFormViewModelMap TBAdvertisementFormViewModelMap { get; set; }

        public AdvertisementForm AdvertisementForm
        {
            get => advertisementForm;
            set => SetProperty(ref advertisementForm, value);
        }

        private RangeEnabledObservableCollection<TBPickerItem> advertisementTypes;
        public RangeEnabledObservableCollection<TBPickerItem> AdvertisementTypes
        {
            get => advertisementTypes;
            set => SetProperty(ref advertisementTypes, value);
        }

        private TBPickerItem selectedAdvertisementType;
        public TBPickerItem SelectedAdvertisementType
        {
            get => selectedAdvertisementType;
            set
            {
                SetProperty(ref selectedAdvertisementType, value);
                // The price section is shown only for the VENDO and ALQUILO type ids. The
                // placeholder item has a null Id, so choosing it hides the price section.
                // PriceGridVisible later decides whether a currency is sent.
                PriceGridVisible = value != null && (value.Id == "VENDO" || value.Id == "ALQUILO");
            }
        }

        private RangeEnabledObservableCollection<TBPickerItem> subcategories;
        public RangeEnabledObservableCollection<TBPickerItem> Subcategories
        {
            get => subcategories;
            set => SetProperty(ref subcategories, value);
        }

        private TBPickerItem selectedSubcategory;
        public TBPickerItem SelectedSubcategory
        {
            get => selectedSubcategory;
            set => SetProperty(ref selectedSubcategory, value);
        }

        private bool subcategoriesVisible;
        public bool SubcategoriesVisible
        {
            get => subcategoriesVisible;
            set => SetProperty(ref subcategoriesVisible, value);
        }

        private DateTime? expiryDate;
        public DateTime? ExpiryDate
        {
            get => expiryDate;
            set => SetProperty(ref expiryDate, value);
        }

        private DateTime minExpiryDate;
        public DateTime MinExpiryDate
        {
            get => minExpiryDate;
            set => SetProperty(ref minExpiryDate, value);
        }

        /// <summary>
        /// Starts at DateTime.MaxValue and stays there until LoadAdvertisement sets the real limit
        /// from the category.
        /// </summary>
        private DateTime maxExpiryDate = DateTime.MaxValue;
        public DateTime MaxExpiryDate
        {
            get => maxExpiryDate;
            set => SetProperty(ref maxExpiryDate, value);
        }

        private DateTime defaultExpiryDate;
        public DateTime DefaultExpiryDate
        {
            get => defaultExpiryDate;
            set => SetProperty(ref defaultExpiryDate, value);
        }

        private RangeEnabledObservableCollection<TBPickerItem> availableLanguages;
        public RangeEnabledObservableCollection<TBPickerItem> AvailableLanguages
        {
            get => availableLanguages;
            set => SetProperty(ref availableLanguages, value);
        }

        private TBPickerItem selectedLanguage;
        public TBPickerItem SelectedLanguage
        {
            get => selectedLanguage;
            set => SetProperty(ref selectedLanguage, value);
        }

        private RangeEnabledObservableCollection<TBPickerItem> availableCurrencies;
        public RangeEnabledObservableCollection<TBPickerItem> AvailableCurrencies
        {
            get => availableCurrencies;
            set => SetProperty(ref availableCurrencies, value);
        }

        private TBPickerItem selectedCurrency;
        public TBPickerItem SelectedCurrency
        {
            get => selectedCurrency;
            set => SetProperty(ref selectedCurrency, value);
        }

        private bool characteristicsLabelVisible;
        public bool CharacteristicsLabelVisible
        {
            get => characteristicsLabelVisible;
            set => SetProperty(ref characteristicsLabelVisible, value);
        }

        private RangeEnabledObservableCollection<TBPickerItem> availableCountries;
        public RangeEnabledObservableCollection<TBPickerItem> AvailableCountries
        {
            get => availableCountries;
            set => SetProperty(ref availableCountries, value);
        }

        private TBPickerItem selectedCountry;
        public TBPickerItem SelectedCountry
        {
            get => selectedCountry;
            set => SetProperty(ref selectedCountry, value);
        }

        private bool showMap;
        public bool ShowMap
        {
            get => showMap;
            set => SetProperty(ref showMap, value);
        }

        private bool mapViewVisible;
        public bool MapViewVisible
        {
            get => mapViewVisible;
            set => SetProperty(ref mapViewVisible, value);
        }

        private double latitude;
        public double Latitude
        {
            get => latitude;
            set => SetProperty(ref latitude, value);
        }

        private double longitude;
        public double Longitude
        {
            get => longitude;
            set => SetProperty(ref longitude, value);
        }

        private bool priceGridVisible;
        public bool PriceGridVisible
        {
            get => priceGridVisible;
            set => SetProperty(ref priceGridVisible, value);
        }

        private bool doneDealVisible;
        public bool DoneDealVisible
        {
            get => doneDealVisible;
            set => SetProperty(ref doneDealVisible, value);
        }

        /// <summary>
        /// Starts at 3 and is narrowed to 1 when an existing advertisement is loaded for editing.
        /// </summary>
        private int expiryDateColumnSpan = 3;
        public int ExpiryDateColumnSpan
        {
            get => expiryDateColumnSpan;
            set => SetProperty(ref expiryDateColumnSpan, value);
        }

        private bool editMode;
        public bool EditMode
        {
            get => editMode;
            set => SetProperty(ref editMode, value);
        }

        private string submitButtonText;
        public string SubmitButtonText
        {
            get => submitButtonText;
            set => SetProperty(ref submitButtonText, value);
        }

        private ObservableCollection<GalleryImage> images;
        public ObservableCollection<GalleryImage> Images
        {
            get => images;
            set
            {
                SetProperty(ref images, value);
                // Only assigning a new collection runs this setter. Adding items to the existing
                // collection does not recompute the visibility or the height, which is why callers
                // replace the collection.
                GalleryImageVisible = value.Any();
                if (value.Any())
                {
                    // Height grows in steps of 105 per started group of four images and is capped
                    // at 220. For 5 images, Ceiling(1.25) = 2, giving 210. For 9 images the result
                    // is 315, which the cap reduces to 220.
                    GalleryImageHeight = Math.Min(220, (int)Math.Ceiling(value.Count() / 4.0) * 105);
                }
            }
        }

        private bool galleryImageVisible;
        public bool GalleryImageVisible
        {
            get => galleryImageVisible;
            set => SetProperty(ref galleryImageVisible, value);
        }

        private int galleryImageHeight;
        public int GalleryImageHeight
        {
            get => galleryImageHeight;
            set => SetProperty(ref galleryImageHeight, value);
        }

        private string advertisementId;
        public string AdvertisementId
        {
            get => advertisementId;
            set => SetProperty(ref advertisementId, value);
        }

        private ICommand submitCommand;
        public ICommand SubmitCommand
        {
            get => submitCommand;
            set => SetProperty(ref submitCommand, value);
        }

        private ICommand doneDealCommand;
        public ICommand DoneDealCommand
        {
            get => doneDealCommand;
            set => SetProperty(ref doneDealCommand, value);
        }

        private ICommand addPhotoCommand;
        public ICommand AddPhotoCommand
        {
            get => addPhotoCommand;
            set => SetProperty(ref addPhotoCommand, value);
        }

        private ICommand galleryImageTappedCommand;
        public ICommand GalleryImageTappedCommand
        {
            get => galleryImageTappedCommand;
            set => SetProperty(ref galleryImageTappedCommand, value);
        }


        #region Propiedades Privadas 
        /// <summary>
        /// Services are resolved once, when the view model is constructed, through the
        /// Xamarin.Forms DependencyService.
        /// </summary>
        private readonly IAdvertisementService advertisementService = DependencyService.Get<IAdvertisementService>();
        private readonly ITablonConfigurationService configurationService = DependencyService.Get<ITablonConfigurationService>();
        private readonly ILocationService locationService = DependencyService.Get<ILocationService>();

        #endregion

        /// <summary>
        /// SubmitCommand takes the page itself as its parameter, because the inputs to validate and
        /// the characteristic inputs are read from that page.
        /// </summary>
        public TBAdvertisementFormViewModel()
        {
            SubmitCommand = new Command<TBAdvertisementFormPage>(SubmitCommandHandler);
            DoneDealCommand = new Command(DoneDealCommandHandler);
            AddPhotoCommand = new Command(AddPhotoCommandHandler);
            GalleryImageTappedCommand = new Command<string>(GalleryImageTappedCommandHandler);
        }

        /// <summary>
        /// Every loader catches its own exceptions. The catch here therefore mainly sees a failure
        /// in GetAdvertisement, and in that case none of the later loads run.
        /// </summary>
        public async Task InitializeForm()
        {
            try
            {
                if (advertisementId != null)
                {
                    await GetAdvertisement(advertisementId);
                }
                // Awaited first because LoadSubcategories and LoadAdvertisement read
                // Category.Subcategories and Category.MaxExpiryTime from the detailed category
                // that this call stores.
                await LoadCategoryDetail();
                // These tasks are started without awaiting them, so their service calls overlap.
                // LoadSubcategories runs synchronously in the meantime, and the awaits below only
                // wait for all of them to finish.
                var loadAdvertisementTypesAsync = LoadAdvertisementTypes();
                var loadAvailableLanguagesAsync = LoadAvailableLanguages();
                var loadCountriesAsync = LoadCountries();
                var loadCurrenciesAsync = LoadCurrencies();
                var loadAdvertisementAsync = LoadAdvertisement();
                LoadSubcategories();
                await loadAdvertisementTypesAsync;
                await loadAvailableLanguagesAsync;
                await loadCountriesAsync;
                await loadCurrenciesAsync;
                await loadAdvertisementAsync;
            }
            catch (Exception ex)
            {
                Log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Replaces Advertisement with the server copy. An exception here propagates to
        /// InitializeForm.
        /// </summary>
        private async Task GetAdvertisement(string advertisementId)
        {
            Advertisement = await advertisementService.GetAdvertisementAsync(advertisementId);
        }

        /// <summary>
        /// Carga los datos de un anuncio.
        /// </summary>
        public async Task LoadAdvertisement()
        {
            try
            {
                // A new form is built each time this runs, including after every successful save,
                // so edits not yet submitted are discarded.
                AdvertisementForm = new AdvertisementForm(Advertisement);
                // The earliest selectable expiry is tomorrow.
                MinExpiryDate = DateTime.Today.AddDays(1);
                var maxExpiryMonth = 12;
                // If MaxExpiryTime cannot be parsed, the default of 12 months is kept.
                if (!int.TryParse(AdvertisementForm.Category.MaxExpiryTime, out maxExpiryMonth))
                {
                    // int.TryParse writes 0 to maxExpiryMonth when parsing fails, so this
                    // reassignment is what actually restores the 12-month limit. For example, a
                    // value of "6" gives a limit six months from today.
                    maxExpiryMonth = 12;
                }
                MaxExpiryDate = DateTime.Today.AddMonths(maxExpiryMonth);
                // The expiry date is reset on every load, and it is only filled in below when an
                // existing advertisement carries one.
                ExpiryDate = null;
                SubmitButtonText = TextResources.tda_pantalla_myAdvertisementsDetail_action_publish.ToUpperCase();
                Images = new ObservableCollection<GalleryImage>();

                if (!string.IsNullOrEmpty(Advertisement.Id))//Nos ha llegado un anuncio para editar
                {
                    AdvertisementForm.Id = Advertisement.Id;
                    if (Advertisement.ExpiryDate != null)
                    {
                        System.DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        // The stored expiry is milliseconds since the Unix epoch in UTC. For
                        // example, 86,400,000 ms becomes one day after the epoch.
                        // SaveAdvertisement does the reverse conversion.
                        ExpiryDate = dateTime.AddMilliseconds((double)Advertisement.ExpiryDate);
                    }
                    // A null DoneDeal is treated as false.
                    DoneDealVisible = Advertisement.DoneDeal != null && (bool)Advertisement.DoneDeal;
                    EditMode = true;
                    ExpiryDateColumnSpan = 1;
                    SubmitButtonText = TextResources.tda_action_submit.ToUpperCase();
                    // Coordinates are copied only when the location is flagged valid. Otherwise
                    // they stay at 0, and SaveAdvertisement sends an empty coordinate array for
                    // the pair (0, 0).
                    if (Advertisement.Location != null && Advertisement.Location.IsValid)
                    {
                        Longitude = (double)Advertisement.Location.Longitude;
                        Latitude = (double)Advertisement.Location.Latitude;
                    }
                    // A missing image set on the record is replaced with an empty collection, so
                    // the form always has an Images object whose MainIndex UpdateFormImages can
                    // set.
                    AdvertisementForm.Images = Advertisement.Images;
                    if (AdvertisementForm.Images == null)
                    {
                        AdvertisementForm.Images = new AdvertisementImages
                        {
                            Collection = new List<string>()
                        };
                    }
                    if (Advertisement.Images != null && Advertisement.Images.Collection != null)
                    {
                        // Images are downloaded one at a time, in stored order. The image whose
                        // position equals MainIndex is marked as the favorite.
                        for (int i = 0; i < Advertisement.Images.Collection.Count(); i++)
                        {
                            var imageName = Advertisement.Images.Collection.ElementAt(i);
                            var isFavorite = i == Advertisement.Images.MainIndex.Value;
                            byte[] imageAsBytes = await advertisementService.GetAdvertisementImage(Advertisement.Category.Id, Advertisement.Id, imageName);
                            // The collection is changed on the main thread because it is bound to
                            // the UI.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Images.Add(new GalleryImage
                                {
                                    ImageId = imageName,
                                    Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imageAsBytes)),
                                    ImageAsBytes = imageAsBytes,
                                    Favorite = isFavorite
                                });
                                // Reassigning the collection runs the Images setter, which updates
                                // GalleryImageVisible and GalleryImageHeight after each image
                                // arrives.
                                Images = new ObservableCollection<GalleryImage>(Images);
                            });
                        }
                    }
                }

                // Ensures Images.Collection exists, because UpdateFormImages calls Contains on it
                // to work out which images are new and which were removed.
                if (Advertisement.Images == null)
                {
                    Advertisement.Images = new AdvertisementImages
                    {
                        Collection = new List<string>()
                    };
                }
                // Also re-runs the geocoding, so the map reflects the loaded address.
                AddressCompleted();
            }
            catch (Exception ex)
            {
                Log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Carga los datos del combo tipo de anuncio
        /// </summary>
        public async Task LoadAdvertisementTypes()
        {
            try
            {
                var advertisementTypesList = new RangeEnabledObservableCollection<TBPickerItem>();

                var serviceAdvertisementTypes = await advertisementService.GetAdvertisementTypesAsync();
                // Every picker list starts with a placeholder whose Id is null. It is the fallback
                // selection, and it never matches a stored value.
                var selectOption = new TBPickerItem { Id = null, Title = TextResources.tda_generic_select_an_option };
                advertisementTypesList.Add(selectOption);
                if (serviceAdvertisementTypes != null)
                {
                    // Service values serve as both id and title, so a stored Type string matches
                    // an item directly.
                    advertisementTypesList.AddRange(serviceAdvertisementTypes.Select(x => new TBPickerItem { Id = x, Title = x }));
                }
                AdvertisementTypes = advertisementTypesList;
                TBPickerItem _selectedAdvertisementType = null;
                if (!string.IsNullOrEmpty(Advertisement.Type))
                {
                    _selectedAdvertisementType = advertisementTypesList.FirstOrDefault(x => x.Id == Advertisement.Type);
                }
                if (_selectedAdvertisementType == null)
                {
                    // Assigning through the property also updates PriceGridVisible for the
                    // selected type.
                    SelectedAdvertisementType = selectOption;
                }
                else
                {
                    SelectedAdvertisementType = _selectedAdvertisementType;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Carga los datos del combo país.
        /// </summary>
        public async Task LoadCountries()
        {
            try
            {
                var countriesList = new RangeEnabledObservableCollection<TBPickerItem>();

                var serviceCountries = await configurationService.GetAllCountriesAsync();
                var selectOption = new TBPickerItem { Id = null, Title = TextResources.tda_generic_select_an_option };
                countriesList.Add(selectOption);
                if (serviceCountries != null)
                {
                    countriesList.AddRange(serviceCountries.Select(x => new TBPickerItem { Id = x.Id, Title = x.DescriptionTranslate }));
                }
                AvailableCountries = countriesList;
                TBPickerItem _selectedCountry = null;
                if (Advertisement.Country != null)
                {
                    // Country is chosen in this order: the country stored on the advertisement,
                    // then the country matching the device's current location, then the
                    // placeholder.
                    _selectedCountry = countriesList.FirstOrDefault(x => x.Id == Advertisement.Country.Id);
                }
                if (_selectedCountry == null)
                {
                    // Codes are compared after ToUpper on both sides. For example, a location
                    // country of "es" matches the code "ES".
                    var country = serviceCountries.FirstOrDefault(x => x.Code.ToUpper() == locationService.GetCurrentLocation().Country.ToUpper());
                    if (country != null)
                    {
                        _selectedCountry = countriesList.FirstOrDefault(x => x.Id == country.Id);
                    }
                }
                if (_selectedCountry == null)
                {
                    SelectedCountry = selectOption;
                }
                else
                {
                    SelectedCountry = _selectedCountry;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Carga los datos del combo Divisa.
        /// </summary>
        public async Task LoadCurrencies()
        {
            try
            {
                var currenciesList = new RangeEnabledObservableCollection<TBPickerItem>();

                var serviceCurrencies = await configurationService.GetAllCurrenciesAsync();
                var selectOption = new TBPickerItem { Id = null, Title = TextResources.tda_generic_select_an_option };
                currenciesList.Add(selectOption);
                var serviceCurrenciesItems = new List<TBPickerItem>();
                if (serviceCurrencies != null)
                {
                    serviceCurrenciesItems = serviceCurrencies.Select(x => new TBPickerItem { Id = x.Id, Title = x.Description.ToString() }).ToList();
                    currenciesList.AddRange(serviceCurrenciesItems);
                }
                AvailableCurrencies = currenciesList;
                TBPickerItem _selectedCurrency = null;
                if (Advertisement.Currency != null)
                {
                    _selectedCurrency = currenciesList.FirstOrDefault(x => x.Id == Advertisement.Currency.Id);
                }
                if (_selectedCurrency == null)
                {
                    // When no stored currency matches, the first currency from the service is
                    // chosen. The placeholder is used only when the service returned no
                    // currencies.
                    SelectedCurrency = serviceCurrenciesItems.Count() > 0 ? serviceCurrenciesItems.ElementAt(0) : selectOption;
                }
                else
                {
                    SelectedCurrency = _selectedCurrency;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(ex);
            }
        }

        /// <summary>
        /// Carga los datos del combo idioma.
        /// </summary>
        public async Task LoadAvailableLanguages()
        {
            try
            {
                var availableLanguagesList = new RangeEnabledObservableCollection<TBPickerItem>();

                var serviceAvailableLanguages = await configurationService.GetAvailableLanguagesAsync();
                var selectOption = new TBPickerItem { Id = null, Title = TextResources.tda_generic_select_an_option };

                availableLanguagesList.Add(selectOption);

                if (serviceAvailableLanguages != null)
                {
                    // Ids carry a "string:" prefix, and titles come from resources keyed by
                    // language code. For example, "en" becomes Id "string:en" with the title found
                    // under "tda_language_en".
                    availableLanguagesList.AddRange(serviceAvailableLanguages.Select(x => new TBPickerItem { Id = "string:" + x, Title = TextResources.ResourceManager.GetString("tda_language_" + x) }));
                }
                AvailableLanguages = availableLanguagesList;
                TBPickerItem _selectedLanguage = null;
                if (!string.IsNullOrEmpty(Advertisement.Language))
                {
                    _selectedLanguage = availableLanguagesList.FirstOrDefault(x => x.Id == "string:" + Advertisement.Language);
                }
                if (_selectedLanguage == null)
                {
                    // Falls back to the app's current language by comparing, ignoring case, the
                    // part of the Id after ':'. The x.Id != null check skips the placeholder.
                    var appLanguage = availableLanguagesList.FirstOrDefault(x => x.Id != null && x.Id.Contains(":") && x.Id.Split(':')[1].ToUpperInvariant().Equals((LocalizeService.GetLanguage()).ToUpperInvariant()));
                    if (appLanguage != null)
                    {
                        SelectedLanguage = appLanguage;
                    }
                    else
                    {
                        SelectedLanguage = selectOption;
                    }
                }
                else
                {
                    SelectedLanguage = _selectedLanguage;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(ex);
            }
        }

        public async Task LoadCategoryDetail()
        {
            try
            {
                // Swaps in the full category detail only when the service returns a
                // CategoryDetail. Otherwise the existing category is kept.
                var categoryDetail = await advertisementService.GetCategoryDetail(Advertisement.Category.Id) as CategoryDetail;
                if (categoryDetail != null)
                {
                    Advertisement.Category = categoryDetail;
                }
            }
            catch (Exception exception)
            {
                Log.WriteLine(exception);
            }
        }

        /// <summary>
        /// Carga los datos de las subcategorías.
        /// </summary>
        public void LoadSubcategories()
        {
            try
            {
                // When the category has subcategories, the picker is filled and shown.
                // SubcategoriesVisible later decides whether SaveAdvertisement sends a
                // subcategory.
                if (Advertisement.Category.Subcategories != null && Advertisement.Category.Subcategories.Any())
                {
                    var subcategoriesList = new RangeEnabledObservableCollection<TBPickerItem>();
                    var selectOption = new TBPickerItem { Id = null, Title = TextResources.tda_generic_select_an_option };
                    subcategoriesList.Add(selectOption);
                    subcategoriesList.AddRange(Advertisement.Category.Subcategories.Select(x => new TBPickerItem { Id = x.Key, Title = x.Name.ToString() }));
                    Subcategories = subcategoriesList;
                    TBPickerItem _selectedSubcategory = null;
                    if (Advertisement.Subcategory != null)
                    {
                        _selectedSubcategory = subcategoriesList.FirstOrDefault(x => x.Id == Advertisement.Subcategory.Key);
                    }
                    if (_selectedSubcategory == null)
                    {
                        SelectedSubcategory = selectOption;
                    }
                    else
                    {
                        SelectedSubcategory = _selectedSubcategory;
                    }
                    SubcategoriesVisible = true;
                }
                else
                {
                    SubcategoriesVisible = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(ex);
            }
        }

        private void SubmitCommandHandler(TBAdvertisementFormPage page)
        {
            // The returned task is not awaited. SubmitCommandAsync handles its own exceptions and
            // resets IsBusy.
            SubmitCommandAsync(page.InputList, page.CharacteristicsInputList).ConfigureAwait(false);
        }

        /// <summary>
        /// Realiza las validaciones y el guardado de un anuncio.
        /// </summary>
        public async Task SubmitCommandAsync(IEnumerable<TBAbstractInput> ValidationInputList, IEnumerable<TBAbstractInput> CharacteristicsInputList)
        {
            try
            {
                // IsBusy is checked before Validate, so taps made while a save is in progress are
                // ignored without validating again.
                if (!IsBusy && Validate(ValidationInputList))
                {
                    IsBusy = true;

                    var saved = await SaveAdvertisement(CharacteristicsInputList);
                    if (saved)
                    {
                        if (EditMode)
                        {
                            // The message depends on EditMode. A new advertisement also sets
                            // GoBackToHome.
                            await PopupUtils.ShowMessage(Navigation, TextResources.generic_information_title, TextResources.tda_pantalla_myAdvertisementsDetail_save_success_message, TypePopupEnum.INFO);
                        }
                        else
                        {
                            GoBackToHome = true;
                            await PopupUtils.ShowMessage(Navigation, TextResources.generic_information_title, TextResources.tda_pantalla_myAdvertisementsDetail_publish_success_message, TypePopupEnum.INFO);
                        }
                        // Rebuilds the form from the Advertisement returned by the save. A result
                        // with an Id puts the form into edit mode.
                        await LoadAdvertisement();
                    }

                    // Also reached when the save returned false, so the form becomes usable again.
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(ex.StackTrace);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Copies the characteristic inputs, the picker selections, the expiry, the location and
        /// the image changes into AdvertisementForm. It returns true once the service has stored
        /// it, or false if the service threw an exception.
        /// </summary>
        private async Task<bool> SaveAdvertisement(IEnumerable<TBAbstractInput> CharacteristicsInputList)
        {
            AdvertisementForm.AdditionalFields = new List<AdditionalFieldForm>();
            foreach (var input in CharacteristicsInputList)
            {
                var additionalFieldForm = new AdditionalFieldForm();
                additionalFieldForm.Field = new FieldForm { Key = input.Key };

                // Picker inputs are sent as Options: a single-choice picker sends one option
                // holding its value, and a multiple-choice picker sends one option per selected
                // item. Every other input sends its value as Data.
                if (input is TBPicker || input is TBPickerMultiple)
                {
                    if (input is TBPicker)
                    {
                        additionalFieldForm.Options = new List<FieldForm> { new FieldForm { Key = input.GetValue() } };
                    }
                    else if (input is TBPickerMultiple picker)
                    {
                        additionalFieldForm.Options = picker.SelectedItems.Select(x => new FieldForm { Key = x.Id }).ToList();
                    }
                }
                else
                {
                    additionalFieldForm.Data = input.GetValue();
                }

                AdvertisementForm.AdditionalFields.Add(additionalFieldForm);
            }
            // Only the category id is sent, not the full category detail loaded earlier.
            AdvertisementForm.Category = new CategoryForm { Id = Advertisement.Category.Id };
            if (SubcategoriesVisible)
            {
                AdvertisementForm.Subcategory = new SubcategoryForm { Key = SelectedSubcategory.Id };
            }
            AdvertisementForm.Country = new CountryForm { Id = SelectedCountry.Id };
            // Strips the "string:" prefix from the language id. For example, "string:en" becomes
            // "en".
            AdvertisementForm.Language = SelectedLanguage.Id.Split(':')[1];
            AdvertisementForm.Type = SelectedAdvertisementType.Id;
            var dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Converts the chosen date back to milliseconds since the Unix epoch. For example, one
            // day after the epoch becomes 86,400,000.
            AdvertisementForm.ExpiryDate = (long)((System.TimeSpan)(ExpiryDate - dateTime)).TotalMilliseconds;
            // A currency is sent only when the selected type shows the price section.
            if (PriceGridVisible)
            {
                AdvertisementForm.Currency = new CurrencyForm { Id = SelectedCurrency.Id };
            }
            // Coordinates are sent latitude first. The pair (0, 0) is sent as an empty array.
            // IsValid is copied from the loaded advertisement, not recomputed from the
            // coordinates.
            AdvertisementForm.Location = new Service.Model.Location()
            {
                Coordinates = !(Latitude.DoubleEquals(0) && Longitude.DoubleEquals(0)) ? new double?[] { Latitude, Longitude } : new double?[0],
                IsValid = Advertisement.Location != null ? Advertisement.Location.IsValid : false
            };

            UpdateFormImages();

            try
            {
                // On success the returned record replaces Advertisement, and the next
                // LoadAdvertisement reads from it.
                Advertisement = await advertisementService.SaveAdvertisement(AdvertisementForm);
                return true;
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            return false;
        }

        /// <summary>
        /// Compares the gallery on screen with the image names on the loaded record to build the
        /// save request: new images, removed names, re-edited images and the favorite.
        /// </summary>
        private void UpdateFormImages()
        {
            // Photos added through AddImage carry no ImageId, so they never match a stored name
            // and are sent as new base64 JPEG data URIs.
            var newImages = Images.Where(x => !Advertisement.Images.Collection.Contains(x.ImageId));
            foreach (var newImage in newImages)
            {
                AdvertisementForm.ImagesData.Add("data:image/jpeg;base64," + Convert.ToBase64String(newImage.ImageAsBytes));
            }
            AdvertisementForm.ImagesRemoved = new List<string>();
            // Stored image names that no longer appear in the gallery are reported as removed.
            var removedImages = Advertisement.Images.Collection.Where(x => !Images.Select(y => y.ImageId).Contains(x));
            foreach (var oldImage in removedImages)
            {
                AdvertisementForm.ImagesRemoved.Add(oldImage);
            }
            // Images marked Dirty are resent under their existing ImageId.
            var editedImages = Images.Where(x => x.Dirty);
            foreach (var editedImage in editedImages)
            {
                AdvertisementForm.UpdatedImagesData.Add(editedImage.ImageId, "data:image/jpeg;base64," + Convert.ToBase64String(editedImage.ImageAsBytes));
            }
            var favorite = Images.FirstOrDefault(x => x.Favorite);
            if (favorite != null)
            {
                // MainIndex is the favorite's position in the gallery as it is ordered on screen.
                // MainImage also sends its id, which is null for an image that has just been
                // added.
                AdvertisementForm.Images.MainIndex = Images.IndexOf(favorite);
                AdvertisementForm.MainImage = favorite.ImageId;
            }
        }

        /// <summary>
        /// Realiza las validaciones de los campos.
        /// </summary>
        private bool Validate(IEnumerable<TBAbstractInput> ValidationInputList)
        {
            // Every input is checked, without stopping at the first failure, and each invalid one
            // is logged by its Title or Placeholder.
            bool isValid = true;
            foreach (var input in ValidationInputList)
            {
                if (!input.Validate())
                {
                    isValid = false;
                    var picker = input as TBPicker;
                    if (picker != null)
                    {
                        Log.WriteLine("Invalid field: " + picker.Title);
                    }
                    var entry = input as TBEntry;
                    if (entry != null)
                    {
                        Log.WriteLine("Invalid field: " + entry.Placeholder);
                    }
                    var editor = input as TBEditor;
                    if (editor != null)
                    {
                        Log.WriteLine("Invalid field: " + editor.Placeholder);
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Does nothing unless ShowMap is set. Otherwise it geocodes in the background and returns
        /// at once, without waiting for the result.
        /// </summary>
        public void AddressCompleted()
        {
            if (ShowMap)
            {

                Task.Run(async () =>
                {
                    var address = TBAdvertisementFormViewModelMap.GetAddressString(AdvertisementForm.City, AdvertisementForm.Address);
                    // When the city and address give an empty string, the map is hidden.
                    if (!address.Equals(""))
                    {
                        var posiciones = await TBAdvertisementFormViewModelMap.GetPositionForAddress(address);
                        // Only the first geocoded position is used. When the lookup finds nothing,
                        // the map visibility is left unchanged.
                        if (posiciones.IsNotNullOrEmpty())
                        {
                            Position firstPosition = posiciones.First();
                            // Map and bound properties are updated on the main thread. The
                            // Latitude and Longitude set here are what SaveAdvertisement sends.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                TBAdvertisementFormViewModelMap.UpdateMapWithPosition(firstPosition);
                                MapViewVisible = true;
                                Latitude = firstPosition.Latitude;
                                Longitude = firstPosition.Longitude;
                            });
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            MapViewVisible = false;
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Toggles the flag on screen and copies it into the outgoing form. It is saved with the
        /// next submit.
        /// </summary>
        public void DoneDealCommandHandler()
        {
            DoneDealVisible = !DoneDealVisible;
            AdvertisementForm.DoneDeal = DoneDealVisible;
        }

        public void AddPhotoCommandHandler()
        {
            // The popup offers the gallery or the camera. SelectImage closes the popup before it
            // picks.
            Navigation.PushPopupAsync(new TBAdvertisementImageOptionPopupPage(new TBAdvertisementImageOptionDelegate()
            {
                ImageGalleryClicked = () => ImageGalleryClicked(),
                CameraClicked = () => CameraClicked()
            }), true);
        }

        #region Camera / Gallery
        /// <summary>
        /// Set while a pick is in progress, so a second tap is ignored until the first finishes.
        /// </summary>
        bool SelectingImage { get; set; }
        private readonly object lockObject = new object();
        private async Task SelectImage(ImageOrigin imageOrigin)
        {
            // The lock covers only the check-and-set of SelectingImage. An ignored call returns
            // before the try block, so its finally does not clear the flag held by the call in
            // progress.
            lock (lockObject) //nos asegurarán que solo se procesa una imagen a la vez
            {
                if (SelectingImage)
                {
                    return;
                }
                SelectingImage = true;
            }

            try
            {
                await Navigation.PopPopupAsync(false);
                var imagesAsBytes = new List<byte[]>();
                switch (imageOrigin)
                {
                    case ImageOrigin.Camera:
                        // The camera is used only when the platform reports camera permission, and
                        // a cancelled capture (null bytes) adds nothing.
                        if (await DependencyService.Get<IPlatformService>().CheckCameraPermission())
                        {
                            var imageAsBytes = await DependencyService.Get<IPicturePickerService>().GetImageFromCameraAsync();
                            if (imageAsBytes != null)
                            {
                                imagesAsBytes.Add(imageAsBytes);
                            }
                        }
                        break;
                    case ImageOrigin.Gallery:
                        // On Android SDK 33 and above, read access comes from the media permission
                        // request. On other platforms it starts as false.
                        var permissionRead = (Xamarin.Forms.Device.RuntimePlatform == "Android" && PlatformService.AndroidSDKVersion >= 33)
                                ? (await DependencyService.Get<IReadMediaPermission>().RequestAsync()) == Xamarin.Essentials.PermissionStatus.Granted : false;
                        // Because && binds tighter than ||, iOS always checks storage permission,
                        // while Android below SDK 33 checks it only when it is not already
                        // granted. On Android 33 and above a denied media permission gets no
                        // fallback.
                        if (Xamarin.Forms.Device.RuntimePlatform == "iOS"  ||
                            (Xamarin.Forms.Device.RuntimePlatform == "Android" && PlatformService.AndroidSDKVersion < 33) && !permissionRead)
                        {
                            permissionRead = await DependencyService.Get<IPlatformService>().CheckReadExternalStoragePermissions();                            
                        }

                        if (permissionRead)
                        {
                            // The gallery picker is called with 20.
                            imagesAsBytes.AddRange(await DependencyService.Get<IPicturePickerService>().GetImageStreamsAsync(20));
                        }
                        break;
                }
                if (imagesAsBytes.Any())
                {
                    // If any returned image is null, the whole batch is discarded.
                    if (imagesAsBytes.All(ib => ib != null))
                    {
                        foreach (var imageAsBytes in imagesAsBytes)
                        {
                            AddImage(imageAsBytes);
                        }
                        // After photos are added, the gallery editor opens with index -1. Its
                        // result replaces Images so that the setter runs again.
                        var resultImages = await TBAdvertisementImageGalleryPage.EditImages(Navigation, Images, -1);
                        Images = resultImages;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                Log.WriteLine(ex);
            }
            finally
            {
                // Runs on success, on failure and on the return inside the try block, so picking
                // is always available again.
                SelectingImage = false;
            }
        }

        private void ImageGalleryClicked()
        {
            // The task is not awaited. SelectImage logs its own exceptions.
            SelectImage(ImageOrigin.Gallery).ConfigureAwait(false);
        }

        private void CameraClicked()
        {
            SelectImage(ImageOrigin.Camera).ConfigureAwait(false);
        }

        private void AddImage(byte[] imageAsBytes)
        {
            Images.Add(new GalleryImage
            {
                Favorite = !Images.Any(),
                ImageAsBytes = imageAsBytes
            });
        }

        private void GalleryImageTappedCommandHandler(string imageId)
        {
            var selectedImage = Images.FirstOrDefault(x => x.ImageId == imageId);
            // An id that does not match gives IndexOf(null), which is -1. That is the same index
            // used when the editor opens after new photos are picked.
            int selectedIndex = Images.IndexOf(selectedImage);
            NavigateToGallery(selectedIndex).ConfigureAwait(false);
        }

        private async Task NavigateToGallery(int selectedIndex)
        {
            try
            {
                // The edited collection replaces Images, so the visibility and height are
                // recomputed from the result.
                var updatedImages = await TBAdvertisementImageGalleryPage.EditImages(Navigation, Images, selectedIndex);
                Images = updatedImages;
            }
            catch (Exception ex)
            {
                Log.WriteLine(ex);
            }
        }

        #endregion
    }
}
