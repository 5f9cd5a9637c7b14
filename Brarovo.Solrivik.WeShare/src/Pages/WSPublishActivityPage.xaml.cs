/*
 * Runs the page where a user publishes an activity. The constructor makes the email and telephone
 * fields require one another and collects the form inputs. On appearing, the page shows the menu
 * and a back-only navigation bar, and it scrolls the form when a field gets focus. The origin
 * field uses place autocomplete through three handlers that share the originSelected flag. A
 * chosen prediction sets the flag, which makes the text handler do nothing, and the next results
 * callback clears the flag and hides the suggestions.
 */
namespace Brarovo.Solrivik.WeShare.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Behaviors;
    using ContentViews;
    using Brarovo.Solrivik.Comun.Controls;
    using Brarovo.Solrivik.Comun.Extensions;
    using Brarovo.Solrivik.Comun.Localization;
    using Brarovo.Solrivik.Comun.Utils;
    using Rg.Plugins.Popup.Extensions;
    using ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSPublishActivityPage : WSPublishActivityPageXaml
    {
        #region Properties

        /// <summary>
        /// Holds the eight form inputs in the order they appear on the form, and is filled once in
        /// the constructor.
        /// </summary>
        public IList<WSAbstractInput> InputList { get; set; }

        #endregion 

        #region Private fields

        /// <summary>
        /// Is true from a successful prediction pick until the next places-retrieved callback, and
        /// false at all other times.
        /// </summary>
        private bool originSelected;

        #endregion
        
        #region Constructors

        public WSPublishActivityPage()
        {
            InitializeComponent();
            // This is set after InitializeComponent because the gallery list view exists only once
            // the XAML has been loaded.
            GalleryListView.FlowColumnTemplate = CreateGalleryImageTemplate();

            // Each contact field's validator names the other field as its companion input and uses
            // the shared email-or-phone message, so the two rules mirror each other.
            ContactEmailEntry.Behaviors.Add(new RequiredMultipleValidatorBehavior()
            {
                Inputs = new List<WSAbstractInput>()
                    {
                            ContactTelephoneEntry
                    },
                ErrorMessage = TextResources.generic_validation_error_requiredEmailOrPhone
            });

            ContactTelephoneEntry.Behaviors.Add(new RequiredMultipleValidatorBehavior()
            {
                Inputs = new List<WSAbstractInput>()
                    {
                            ContactEmailEntry
                    },
                ErrorMessage = TextResources.generic_validation_error_requiredEmailOrPhone
            });

            InputList = new List<ContentViews.WSAbstractInput>
            {
                EventNameEntry,
                EventCategoryPicker,
                EventDescriptionEditor,
                EventAttendeesEntry,
                ContactNameEntry,
                ContactSurnameEntry,
                ContactEmailEntry,
                ContactTelephoneEntry
            };
        }

        #endregion

        #region Event handlers

        protected override void OnAppearing()
        {
            base.OnAppearing();
            WSRootPage.ShowMenu();
            WSRootPage.ConfigureNavigationBarActions(
                this.BindingContext.Navigation,
                new NavigationBarConfiguration(
                    WeShareNavigationBar.NavigationAction.Back,
                    WeShareNavigationBar.NavigationAction.None,
                    WeShareNavigationBar.NavigationAction.None)
                {
                    Title = this.Title
                });            
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android the menu is hidden when a field takes focus and shown again once the
                // keyboard closes.
                if (keyboardStatus == KeyboardStatus.Closed)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        WSRootPage.ShowMenu();
                    });
                }
            }
        }

        async void OnEntryFocused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                WSRootPage.HideMenu();
            }
            // The target is always the absolute vertical offset 650, whichever field has focus.
            await this.AdjustScrollToFocusedControlAsync(650);
        }

        async Task AdjustScrollToFocusedControlAsync(double distance)
        {
            double scrollY = distance;
            if (Device.RuntimePlatform == Device.Android)
            {
                await MainScrollView.ScrollToAsync(0, scrollY, true);
            }
            else
            {
                // Outside Android, the scroll is queued on the main thread after a 100 ms delay,
                // and this method returns without waiting for it to finish.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(100);
                    await MainScrollView.ScrollToAsync(0, scrollY, true);
                });
            }
        }

        void Origin_Handle_PlacesRetrieved(object sender, AutoCompleteResult result)
        {
        	// A results callback that arrives just after a pick is consumed here: it resets the
        	// flag and hides the suggestions instead of showing them.
        	if(this.originSelected)
        	{
		        this.originSelected = false;
		        this.originGrid.IsVisible = false;
	        }
        	else
	        {
                this.originListView.FlowItemsSource = result.AutoCompletePlaces;
		        // The suggestions appear only when there are results and the places bar still has
		        // focus, because results for a field that has lost focus would otherwise pop up.
		        if (result.AutoCompletePlaces != null && result.AutoCompletePlaces.Count > 0 && ((BorderlessEntry)(sender as PlacesBar)).IsFocused)
		        {
		            this.originGrid.IsVisible = true;
		        }
		        else
		        {
		            this.originGrid.IsVisible = false;
		        }
	        }
        }

        void Origin_Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            WSPublishActivityViewModel viewModel = (sender as PlacesBar)?.BindingContext as WSPublishActivityViewModel;
            // Each pending marker is consumed once. A current-location set or a data load keeps
            // the chosen place, but any other edit clears OriginPlace, so text and place cannot
            // disagree.
            if (!this.originSelected)
            {
                if (viewModel.IsSetCurrentLocation)
                {
                    viewModel.IsSetCurrentLocation = false;
                }
                else if(!viewModel.IsLoadData)
                {
                    viewModel.OriginPlace = null;
                }
                else
                {
                    viewModel.IsLoadData = false;
                }

                // The suggestions are hidden once the text is emptied or the field loses focus.
                if (string.IsNullOrEmpty(e.NewTextValue) || !((BorderlessEntry)(sender as PlacesBar)).IsFocused)
                {
                    this.originGrid.IsVisible = false;
                }
            }
        }

        async void Origin_ItemSelected(object sender, ItemTappedEventArgs e)
        {
            // A tap with no item is ignored.
            if (e.Item == null)
            {
                return;
            }

            AutoCompletePrediction prediction = (AutoCompletePrediction)e.Item;
            ((ListView)this.originListView).SelectedItem = null;
            // If the place lookup returns null, nothing changes and originSelected stays false.
            Place place = await Places.GetPlace(prediction.Place_ID, null);
            if (place != null)
            {
                WSPublishActivityViewModel viewModel = (sender as ListView).BindingContext as WSPublishActivityViewModel;
                if (viewModel != null)
                {
                	// The flag is raised before the search text is replaced, so the text-changed
                	// handler leaves the new OriginPlace in place.
                	this.originSelected = true;
                    viewModel.OriginPlace = place;
                    viewModel.OriginSearchText = prediction.FullAddress;
                    this.originGrid.IsVisible = false;
                }
            }
        }

        #endregion
    }
}
