/*
 * Runs an advertisement entry form. The constructor wires validation between fields. On first
 * appearance the page attaches a map helper to the view model and collects the fixed inputs. It
 * then initializes the form in the background and adds inputs driven by the category. OnAppearing
 * and OnDisappearing attach and detach the address, map and back-button handlers in matching
 * pairs. Address edits and map taps are passed on to the view model.
 */
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Tablon.Behaviors;
using Brarovo.Solrivik.Tablon.ContentViews;
using Brarovo.Solrivik.Tablon.Service.Model;
using Brarovo.Solrivik.Tablon.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Task = System.Threading.Tasks.Task;

#nullable enable
namespace Brarovo.Solrivik.Tablon.Pages
{
    public partial class TBAdvertisementFormPage : TBAdvertisementFormPageXaml
    {
        private Logger Log = LoggerFactory.GetLogger(typeof(TBAdvertisementFormPage));

        /// <summary>
        /// To validate input list
        /// </summary>
        public IList<TBAbstractInput> InputList
        {
            // Null until OnFirstAppearing builds it with the fixed inputs; LoadDynamicFields then
            // appends the characteristic inputs, so the list holds the fixed fields first and the
            // dynamic ones after them.
            get;

            set;
        }

        /// <summary>
        /// List of dynamic characteristics
        /// </summary>
        public IList<TBAbstractInput> CharacteristicsInputList
        {
            // Replaced on every LoadDynamicFields call and holds only the inputs created from
            // category fields, each of which is also in InputList.
            get;

            set;
        }

        /// <summary>
        /// Public constructor
        /// </summary>
        public TBAdvertisementFormPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Each gallery column cell is produced by CreateGalleryImageView rather than by a
            // template declared in XAML.
            GalleryListView.FlowColumnTemplate = new DataTemplate(CreateGalleryImageView);

            // Email or phone required validation
            EmailEntry.Behaviors.Add(new RequiredMultipleValidatorBehavior
            {
                Inputs = new List<TBAbstractInput> { TelephoneEntry },
                ErrorMessage = TextResources.generic_validation_error_requiredEmailOrPhone
            });
            // Mirrors the behavior on EmailEntry with the roles swapped, so each of the two
            // entries checks the other and both show the same shared error message.
            TelephoneEntry.Behaviors.Add(new RequiredMultipleValidatorBehavior
            {
                Inputs = new List<TBAbstractInput> { EmailEntry },
                ErrorMessage = TextResources.generic_validation_error_requiredEmailOrPhone
            });

            // Email validation
            EmailEntry.Behaviors.Add(new EmailValidatorBehavior());

            // Future date validation
            ExpiryDateDatePicker.Behaviors.Add(new FutureDateValidatorBehavior());
        }

        /// <summary>
        /// OnFirstAppearing
        /// </summary>
        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            ((this as ContentPage)?.BindingContext as TBAdvertisementFormViewModel).TBAdvertisementFormViewModelMap = new TBAdvertisementFormViewModelMap(AddressMap);

            // Built here, before the background task starts, because LoadDynamicFields appends to
            // this list and would fail if it were still null.
            InputList = new List<TBAbstractInput>();
            InputList.Add(TypePicker);
            InputList.Add(SubcategoryPicker);
            InputList.Add(LanguagePicker);
            InputList.Add(TitleEntry);
            InputList.Add(ExpiryDateDatePicker);
            InputList.Add(DescriptionEditor);
            InputList.Add(PriceEntry);
            InputList.Add(CurrencyPicker);
            InputList.Add(CountryPicker);
            InputList.Add(PostalCodeEntry);
            InputList.Add(CityEntry);
            InputList.Add(AddressEntry);
            InputList.Add(ContactPersonEntry);
            InputList.Add(TelephoneEntry);
            InputList.Add(EmailEntry);

            // InitializeForm is awaited before LoadDynamicFields runs, so the dynamic fields are
            // built from the category it loads; LoadDynamicFields moves back to the main thread on
            // its own.
            Task.Run(async () =>
            {
                await (this.BindingContext as TBAdvertisementFormViewModel).InitializeForm();
                LoadDynamicFields();
            });
        }

        /// <summary>
        /// OnAppearing
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Every handler attached here is removed in OnDisappearing; adding one without its
            // removal would make it fire once more each time the page reappears.
            NavigationBar.OnLeftIconClicked += OnBackButtonTapped;

            // Both leaving the field and pressing return notify the view model that the address
            // may have changed.
            CityEntry.Entry.Unfocused += OnAddressCompleted;
            CityEntry.Entry.Completed += OnAddressCompleted;

            AddressEntry.Entry.Unfocused += OnAddressCompleted;
            AddressEntry.Entry.Completed += OnAddressCompleted;

            AddressMap.Tapped += OnMapTap;
        }

        /// <summary>
        /// OnDisappearing
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            NavigationBar.OnLeftIconClicked -= OnBackButtonTapped;

            CityEntry.Entry.Unfocused -= OnAddressCompleted;
            CityEntry.Entry.Completed -= OnAddressCompleted;

            AddressEntry.Entry.Unfocused -= OnAddressCompleted;
            AddressEntry.Entry.Completed -= OnAddressCompleted;

            AddressMap.Tapped -= OnMapTap;
        }

        /// <summary>
        /// Load all dynamic fields
        /// </summary>
        protected void LoadDynamicFields()
        {
            // Views and behaviors are changed here, so the work is marshalled to the UI thread
            // because the caller runs inside Task.Run.
            Device.BeginInvokeOnMainThread(() =>
            {
                CharacteristicsInputList = new List<TBAbstractInput>();

                // Get all fields from selected subcategory
                if (this.BindingContext?.Advertisement?.Category?.Fields != null)
                {
                    foreach (var field in this.BindingContext.Advertisement.Category.Fields)
                    {
                        // Create a input by category field
                        var input = TBAbstractInputFactory.CreateTBAbstractInput(
                            field,
                            this.BindingContext.Advertisement.Characteristics
                        );
                        // The factory can return null, and fields without an input get no view and
                        // no validation.
                        if (input != null)
                        {
                            // Add input to view
                            this.CharacteristicsDynamicView.Children.Add(input);

                            // Add input to input list for valiatoor
                            this.InputList.Add(input);

                            // Add input to characteristics input list to then save into advertisement
                            this.CharacteristicsInputList.Add(input);
                        }
                    }
                }
                
                // Shows the characteristics label only when at least one input was created;
                // nothing here hides it again.
                if (CharacteristicsInputList.Any() == true)
                {
                    (this.BindingContext as TBAdvertisementFormViewModel).CharacteristicsLabelVisible = true;
                }
                
                foreach (var input in InputList)
                {
                    // Runs after the dynamic inputs have been added, so fixed and characteristic
                    // inputs alike get their title animation sized.
                    if (input.Behaviors.FirstOrDefault(x => x is TitleAnimationBehavior) is TitleAnimationBehavior titleBehavior)
                    {
                        titleBehavior.InitializeSize();
                    }
                }

                int expiryTimeMonths;

                // The limit comes from AdvertisementForm.Category, while the fields come from
                // Advertisement.Category; a value of "6" gives 6 months, and a null or non-numeric
                // value falls back to 12.
                if (int.TryParse(this.BindingContext?.AdvertisementForm?.Category?.MaxExpiryTime, out expiryTimeMonths) == false)
                {
                    expiryTimeMonths = 12;
                }

                // Future date max months validation
                ExpiryDateDatePicker.Behaviors.Add(new FutureDateMaxMonthsValidatorBehavior
                {
                    MaxMonths = expiryTimeMonths
                });
            });

        }

        /// <summary>
        /// OnAddressCompleted
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Args</param>
        private void OnAddressCompleted(object sender, EventArgs e) =>
            (this.BindingContext as TBAdvertisementFormViewModel).AddressCompleted();

        /// <summary>
        /// Tapped
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Args</param>
        public void OnMapTap(object sender, MapTapEventArgs e)
        {
            // Acts only when the sender is a TablonMap bound to the form view model, and passes
            // the tapped position to the map helper created in OnFirstAppearing.
            if (sender is TablonMap map && map.BindingContext is TBAdvertisementFormViewModel vm)
            {
                vm.TBAdvertisementFormViewModelMap.UpdateMapWithPosition(e.Position);
            }
        }

        /// <summary>
        /// On back button tapped
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Args</param>
        private async void OnBackButtonTapped(object sender, EventArgs e)
        {
            // Returns to the previous page by removing this one from the navigation stack.
            await this.Navigation.PopAsync();
        }
    }
}
