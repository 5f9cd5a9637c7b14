/*
 * Hosts the InStories screens and keeps the most recently constructed instance in a static field,
 * so static helpers elsewhere can reach it without a reference. Navigation, menu visibility,
 * navigation bar setup and a zoomed-image overlay all go through that instance, mostly through its
 * binding context. OpenAsync turns a page type into a page class and navigates to it. The back
 * button first gives the navigation bar a chance at the root of the stack, and otherwise forwards
 * the press to the hosted content.
 */
using System;
using System.Threading.Tasks;

using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;

using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.InStories.Services;

using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
	public partial class ISRootPage : ISRootPageXaml
	{
		/// <summary>
		/// Each constructor call overwrites this, so static helpers act on the latest page. Until a
		/// page exists, every static member that dereferences it throws NullReferenceException.
		/// </summary>
		static ISRootPage rootPage;
		public InStoriesPageType PageType { get; set; }

		static Comun.Logger log = Comun.LoggerFactory.GetLogger(typeof(ISRootPage));

		IImageStoredService imageStoredService = DependencyService.Get<IImageStoredService>();

		public ISRootPage()
		{
			InitializeComponent();
			rootPage = this;
		}

		protected override async void OnFirstAppearing()
		{
			base.OnFirstAppearing();

            // Because the method is async void, the caller does not wait for the menu settings or
            // for the preference read below.
            await DependencyService.Get<IMenuSettingsService>().InitializeAsync();

            // The data-saving flag is read from the current user's preferences, keyed by their
            // username.
            Globals.DataSavingInStories = PreferencesServiceFacade
                .GetKey<bool>(PreferencesServiceFacade.FromUser(CredentialsService.Username), PreferencesKeys.DATA_SAVING_INESTORIES);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// This runs on every appearance, not only the first, so the site value is restored
			// after another site has set it.
			SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.InstoriesValue;
			rootPage.BindingContext.ReloadUserData();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
            // Paired with ReloadUserData in OnAppearing: pages are cleaned on leaving and user
            // data is reloaded on return.
            rootPage.BindingContext.CleanPages();
		}

		/// <summary>
		/// Types with no case, FEED among them, fall through to ISFeedPage. Only DETAIL_FEED and
		/// FILTER_PHOTO pass param on, so OpenAsync(PROFILE, "x") opens ISProfilePage without "x".
		/// </summary>
		public Task OpenAsync(InStoriesPageType type, string param = null)
		{
			switch (type)
			{
				case InStoriesPageType.SEARCH:
					return NavigateToAsync(typeof(ISSearchPage));
				case InStoriesPageType.NOTIFICATIONS:
					return NavigateToAsync(typeof(ISNotificationPage));
				case InStoriesPageType.PROFILE:
					return NavigateToAsync(typeof(ISProfilePage));
				case InStoriesPageType.DETAIL_FEED:
					return NavigateToAsync(typeof(ISFeedDetailPage), true, param);
				case InStoriesPageType.FILTER_PHOTO:
				return NavigateToAsync(typeof(ISPublishFilterPhotoPage), true, param);
				default:
					return NavigateToAsync(typeof(ISFeedPage));
			}

		}

		public static ISRootPage CurrentRootPage => rootPage;

		protected override bool OnBackButtonPressed()
		{
			// The bar is only consulted at the root of the stack, where the content itself has no
			// page to pop.
			if (IsOnFirstPage())
			{
				var navigationBar = InStoriesNavigationBar.GetNavigationBar(this);
				if (navigationBar != null && navigationBar.BackwardNavigationCanBeHandled())
				{
					return navigationBar.BackwardNavigation();
				}
			}

			// The content's result tells the platform whether the press was handled.
			return PageContainer.Content.SendBackButtonPressed();
		}

		public bool IsOnFirstPage()
		{
			// Any content that is not a CustomNavigationPage counts as not being on the first
			// page.
			if (PageContainer.Content is CustomNavigationPage PageContainerNavigation
				&& PageContainerNavigation.Navigation.NavigationStack.Count == 1)
				return true;
			return false;
		}

		public static void NavigateTo(Type pageType, bool initialize = true)
		{
			try
			{
				// The task is started but not awaited, so the catch sees only exceptions thrown
				// while starting it.
				rootPage.BindingContext.NavigateToAsync(pageType, initialize).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				log.WriteLine(e);
			}
		}

		public static Task NavigateToAsync(Type pageType, bool initialize = true, string param = null)
		{
			return rootPage.BindingContext.NavigateToAsync(pageType, initialize, param);
		}

		public static Task ResetCurrentNavigationStackAndNavigateToAsync(Type pageType, bool initialize = true)
		{
			return rootPage.BindingContext.ResetCurrentNavigationStackAndNavigateToAsync(pageType, initialize);
		}

		public static void ShowMenu()
		{
			// Marshals to the main thread, so this can be called from background threads.
			Device.BeginInvokeOnMainThread(() => { rootPage.Menu.IsVisible = true; });
		}

		public static void HideMenu()
		{
			Device.BeginInvokeOnMainThread(() => rootPage.Menu.IsVisible = false);
		}

		public static void ConfigureNavigationBarActions(INavigation navigation, NavigationBarConfiguration navigationBarConfiguration)
		{
			rootPage.BindingContext.UpdateNavigation(navigation);
			// A null configuration leaves the bar unchanged, but the navigation is still updated.
			navigationBarConfiguration?.Configure(rootPage.NavigationBar);
		}

		public static void ConfigureNavigationBarActions(NavigationBarConfiguration navigationBarConfiguration)
		{
			navigationBarConfiguration?.Configure(rootPage.NavigationBar);
		}

		/// <summary>
		/// Clean info in memory and load again user data and Photo
		/// </summary>
		public static void Reload()
		{
			rootPage.BindingContext.CleanPages();
			rootPage.BindingContext.ReloadUserData();
		}

		public static void ShowZoomedImage()
		{
			rootPage.ZoomedImage.Opacity = 1.0;
		}

		public static void HideZoomedImage()
		{
			rootPage.ZoomedImage.Opacity = 0.0;
			rootPage.ZoomedImageGrid.BackgroundColor = Color.Transparent;
		}

		public static void InitializeZoomedImage(string url)
		{
			// Hiding first means the new image starts transparent over a transparent background.
			HideZoomedImage();
			rootPage.ZoomedImage.Source = url;
		}

		public static FFImageLoading.Forms.CachedImage GetZoomedImage()
		{
			return rootPage.ZoomedImage;
		}

		public static void OnReplyImageScaleChanged(double normalizedScale)
		{
			// The backdrop darkens with scale and is capped. For example, 0.2 gives alpha 0.4, and
			// anything from 0.375 upward gives 0.75.
			var imageOpacity = Math.Min(0.75, 2.0 * normalizedScale);
			rootPage.ZoomedImageGrid.BackgroundColor = Color.Black.MultiplyAlpha(imageOpacity);
		}

		public static void ChangeProfileStatus()
		{
			rootPage.BindingContext.ReloadUserData();
		}

        public static void EnablePage(bool isEnabled)
        {
            rootPage.IsEnabled = isEnabled;
        }

		/// <summary>
		/// The task from OpenAsync is discarded, so this returns before the navigation finishes.
		/// </summary>
		public static void GoToFeedHomePage()
		{
			// this opens IS and navigates to the feed home page
			rootPage.OpenAsync(InStoriesPageType.FEED);
		}
	}
}
