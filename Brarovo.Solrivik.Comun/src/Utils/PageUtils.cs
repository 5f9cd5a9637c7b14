/*
 * Navigation helpers for Xamarin.Forms: clearing the navigation stack around the current page,
 * popping the modal pages, and reporting page views to Google Analytics through
 * GoogleAnalyticsService.
 */
using System;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;
using System.Linq;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class PageUtils
    {
        public static void ResetNavigationStack(INavigation navigation, Page pageNow)
        {
            if (navigation != null && navigation.NavigationStack.Any())
            {
                // The stack is copied with ToList because RemovePage changes it during the loop;
                // every page except pageNow is removed, including pages above it.
                foreach (var page in navigation.NavigationStack.ToList())
                {
                    if (!page.Equals(pageNow))
                    {
                        navigation.RemovePage(page);
                    }
                }
            }
        }

        public static void ResetNavigationStackAndInsertBefore(INavigation navigation, Page pageNow, Page pageBefore)
        {
            if (navigation != null && navigation.NavigationStack.Any())
            {
                foreach (var page in navigation.NavigationStack.ToList())
                {
                    if (!page.Equals(pageNow))
                    {
                        navigation.RemovePage(page);
                    }
                }

                // Runs after the removal, so pageBefore is placed directly below pageNow.
                navigation.InsertPageBefore(pageBefore, pageNow);
            }
        }

        public async static Task CloseAllModalPages(INavigation navigation)
        {
            // The count comes from the passed navigation, but pops go through
            // Application.Current.MainPage, so both must refer to the same modal stack.
            int numberOfModals = navigation.ModalStack.Count;
            for (int currentModal = 0; currentModal < numberOfModals; currentModal++)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync();
            }
        }

        public static bool IsSpecialPageToTrackGA(string route)
        {
            // True when the route contains any of the listed special routes as a substring.
            return Constants.LIST_OF_SPECIAL_ROUTES_TO_GA.Any(route.Contains);
        }

        public static void TrackGAPublicHomePage()
        {
           GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(ConfigurationFacade.Configuration.GoogleAnalytics["pageWelcome"].ToString(), "Home Publica"));
        }

        public static void TrackGALoginPage()
        {
            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack("/login", "Login"));

        }
    }
}
