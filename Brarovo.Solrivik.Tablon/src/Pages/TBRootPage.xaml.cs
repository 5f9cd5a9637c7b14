/*
 * Hosts the Tablon module as a master-detail shell, with a menu page as master and a custom
 * navigation page rooted at the home page as detail. Menu ids passed to NavigateAsync are either
 * handled directly (contact mail, return home) or turned into a page by CreatePage and pushed onto
 * the detail stack. The last constructed instance is kept in a static field so other code can
 * reach it through CurrentRootPage. Modal pages go through a separate navigation object chosen at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Views;
using Brarovo.Solrivik.Tablon.ContentViews;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.ViewModels;
using Brarovo.Solrivik.Tablon.Service.Model;
using Brarovo.Solrivik.Tablon.Service;

namespace Brarovo.Solrivik.Tablon.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TBRootPage : TBRootPageXaml
	{
		ITablonConfigurationService configurationService;
		IUserService userService;
		IAdvertisementService advertisementService;
		INavigation navigation;

		/// <summary>
		/// Set at the end of each constructor call, so it holds the most recently built root page
		/// and is null before the first one.
		/// </summary>
		static TBRootPage rootPage;

		public static TBRootPage CurrentRootPage {
			get { return rootPage; }
		}

		public TBRootPage (INavigation navigation)
		{
			this.configurationService = DependencyService.Get<ITablonConfigurationService> ();
			this.userService = DependencyService.Get<IUserService>();
			this.advertisementService = DependencyService.Get<IAdvertisementService>();;
			// Falls back to this page's own Navigation when none is supplied; ShowModalAsync and
			// HideModalAsync use this object.
			this.navigation = navigation ?? Navigation;
			InitializeComponent ();

			Master = new TBMenuPage (this);
			Detail = new CustomNavigationPage (new TBHomePage {
				BindingContext = new TBHomeViewModel(AdvertisementsPaging.CreateHomePaging()),
			}, TypePage.TABLON);

			MasterBehavior = MasterBehavior.SplitOnLandscape;
			NavigationPage.SetHasNavigationBar (this, false);

			rootPage = this;
		}

		public async Task NavigateAsync (string id, params string[] parameters)
		{
			// On phones the menu overlays the content, so it is closed before navigating; on
			// tablets it is left as it is.
			if (Device.Idiom != TargetIdiom.Tablet)
				IsPresented = false;

			if ("tbcontact".Equals(id)) {
				OpenMailApp ();
				return;
			} else if ("tbhome".Equals(id)) {
				await ResetNavigationStackToFirstPage ();
				return;
			}

			// Ids not matched in CreatePage yield null, and the call ends without navigating.
			var page = await CreatePage(id, parameters);

			if (page == null) {
				return;
			}

			await Detail.Navigation.PushAsync (page, true);
		}

		/// <summary>
		/// Maps a menu id to a new page with its view model; only the advertisements case awaits
		/// anything, fetching user data to filter by the user's country.
		/// </summary>
		async Task<Page> CreatePage(String id, String[] parameters) {

			Page page = null;

			User userData;
			switch (id) {
			case "tbinfo":
				page = new TBInfoPage(){
					Title = TextResources.tda_menu_info,
					BindingContext = new TBInfoViewModel()
				};
				break;

			case "tbterms":
				
				page = new TBTermsPage(){
					Title = TextResources.generic_menu_conditions,
					BindingContext = new TBTermsViewModel()
				};
				break;
			case "tbnewsletter":

				page = new TBNewsletterPage{ 
					Title = TextResources.tda_menu_newsletter,
					BindingContext = new TBNewsletterViewModel()
				};
				break;
			case "tbAdvertisements":

				userData = await userService.GetUserDataAsync(false, false);

				// parameters must hold the category id at index 0 and its display name at index 1.
				var advertisementsPaging = new AdvertisementsPaging {
					CategoryName = parameters[1],
					Filter = new AdvertisementFilter { 
						IdCategory = parameters[0],
						IdCountry = userData.Country.Id
					}
				};

				page = new TBAdvertisementsPage { 
					BindingContext = new TBAdvertisementsViewModel(advertisementsPaging) 
				};

				break;
			case "tbuseradvertisements_publish":

				page = new TBSelectCategoryPage () { 
					BindingContext = new TBSelectCategoryViewModel() 
				}; 

				break;


			case "tbuseradvertisements_edit":

				// Lists the user's own advertisements newest first by creation date.
				AdvertisementSorting[] advertisementSortingArray = {
					new AdvertisementSorting ("creationDate", "DESC")
				};
				var userAdvertismentsPaging = new AdvertisementsUserPaging {
					CategoryName = null,
					Filter = new AdvertisementFilter { Language = null },
					PageRequest = AdvertisementPageRequest.CreateWithSorting (advertisementSortingArray)
				};

				page = new TBUserAdvertisementsPage{ 
					Title = TextResources.tda_menu_your_board,
					BindingContext = new TBAdvertisementsViewModel(userAdvertismentsPaging),
				};
				break;


			case "tbuseradvertisements_favs":

				var favouritesPaging = new AdvertisementsPaging {
					CategoryName = TextResources.tda_menu_favorites,
					Filter = new AdvertisementFilter { Favorites = true }
				};

				page = new TBAdvertisementsPage { 
					Title = TextResources.tda_menu_favorites,
					BindingContext = new TBAdvertisementsViewModel(favouritesPaging, true)
				};

				break;

			case "tbSearchAdvertisements":

				// The search text is optional: a null or empty array gives the view model null.
				var param = parameters?.FirstOrDefault();

				page = new TBSearchPage { 
					BindingContext = new TBSearchViewModel(param)
				};

				break;
			}

			return page;
		}

		private void OpenMailApp ()
		{
			// Reads the contact address from the Tablon section of the shared configuration, which
			// is cast to a string-keyed dictionary.
			var mailContact = (((Dictionary<string, object>)ConfigurationFacade.Configuration.Tablon) ["mailContact"] as string);
			Device.OpenUri(new Uri("mailto:"+mailContact));
		}

		// The back key closes the menu or goes back in the detail; on the Tablon home it leaves the
		// module for the INET home.
		protected override bool OnBackButtonPressed()
		{
			// The base returns false when it did not handle the press, which is the case on the
			// Tablon home.
			if (!base.OnBackButtonPressed())
			{
				Facades.Get<IPageService>().OpenInetHome(true);
			}
			// Returning true consumes the press in every case, so the platform's default back
			// action never runs.
			return true;
		}

		#region FilterBar methods

		/// <summary>
		/// True only when the detail is the custom navigation page and its visible page is the home
		/// page.
		/// </summary>
		public bool IsOnFirstPage() {
			var navPage = Detail as CustomNavigationPage;
			if (navPage != null) {
				return navPage?.CurrentPage?.GetType() == typeof(TBHomePage);
			}
			return false;
		}

		public async Task ResetNavigationStackToFirstPage() {
			await Detail.Navigation.PopToRootAsync ();
		}

		#endregion

		#region Modals

		public async Task ShowModalAsync(Page page) {
			await navigation.PushModalAsync(page);
		}

		public async Task HideModalAsync() {
			await navigation.PopModalAsync();
		}

		#endregion
	}

	public class TBRootPageXaml : MasterDetailPage {
	}
}
