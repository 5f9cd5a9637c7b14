/*
 * Builds the InStories pages, each with a new view model as its BindingContext. CreateFromRoute
 * maps "/instories/..." routes onto these builders. Profile pages rely on the shared static
 * GecoUserItem, which CreateProfilePage refills before building its view model.
 */
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.InStories.Service.Services;
using Brarovo.Solrivik.InStories.Services;
using Brarovo.Solrivik.InStories.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Factory
{
    public class InStoriesPageFactory
    {
        private static INotificationService inStoriesNotificationService = DependencyService.Get<INotificationService>();
        public static event EventHandler<bool> NotificationsPageBadgeEvent;

        /// <summary>
        /// Shared static state, replaced on every CreateProfilePage call.
        /// </summary>
        public static GecoUserItem GecoUserItem { get; set; }

        /// <summary>
        /// Returns null in three cases: the route lacks the "/instories" prefix (checked ignoring
        /// case), it has fewer than three segments, or it names no listed page.
        /// </summary>
        public static async Task<Page> CreateFromRoute(string pageRoute, string title = "", string url = null)
        {
            Page result = null;

            if (pageRoute.StartsWith("/instories", StringComparison.CurrentCultureIgnoreCase))
            {
                // "/instories/search" splits into "", "instories" and "search"; a route with a
                // parameter ("/instories/detail/{id}", "/instories/shareImage/{uri}",
                // "/instories/hashtag/{name}") has the parameter after them, which may hold
                // slashes itself.
                var pageRouteChunks = pageRoute.Split('/');
                // For example, "/instories/shareImage/a/b" splits into five chunks, so param
                // becomes "a/b". With exactly three chunks, param stays null.
                string param = pageRouteChunks.Count() > 3 ? string.Join("/", pageRouteChunks.Skip(3)) : null;
                if (pageRouteChunks.Count() >= 3)
                {
                    // Unlike the prefix check, segment names match case-sensitively, so
                    // "/instories/Search" yields null.
                    switch ((pageRouteChunks[2]))
                    {
                        case "search":
                            result = CreateSearchPage();
                            break;
                        case "profile":
                            // No parameter is passed, so the profile is always built from
                            // IInStoriesUserService.OwnUser.
                            result = await InStoriesPageFactory.CreateProfilePage();
                            break;
						case "exportData":
							result = InStoriesPageFactory.CreateExportDataPage();
							break;
                        case "acceptedLegalAdvices":
                            result = InStoriesPageFactory.CreateAcceptedLegalAdvice();
                            break;
                        case "detail":
                            result = new ISFeedDetailPage() { BindingContext = new ISFeedDetailViewModel(param) };
                            break;
                        case "shareImage":
                            result = new ISPublishFilterPhotoPage() { BindingContext = new ISPublishFilterPhotoViewModel(param) };
                            break;
                        case "hashtag":
                            // The name is unescaped from percent-encoding. A missing parameter
                            // becomes an empty string, because UnescapeDataString throws on null.
                            result = new ISHashtagPage() { BindingContext = new ISHashtagViewModel(Uri.UnescapeDataString(param ?? string.Empty)) };
                            break;
                    }
                }
            }

            return result;
        }

        public static Page CreateAcceptedLegalAdvice()
        {
            return new ISLegalAdvicesPage() { BindingContext = new ISLegalAdvicesViewModel() };
        }

		public static Page CreateExportDataPage()
		{
			ISDownloadDataViewModelBase viewModel;
			if (Device.RuntimePlatform == Device.iOS)
			{
				viewModel = new ISDownloadDataViewModelForiOS();
			}
			else
			{
				viewModel = new ISDownloadDataViewModel();
			}
			return new ISDownloadDataPage() 
			{ 
				BindingContext = viewModel
			};
		}

        public static async Task<Page> CreateProfilePage(string param = null)
        {
            // Must complete first, because the view model receives the GecoUserItem this call
            // replaces.
            await InStoriesPageFactory.LoadGecoUserDataAsync(param);

            return new ISProfilePage() { BindingContext = new ISProfileViewModel(InStoriesPageFactory.GecoUserItem, attachToFeedEvents: true) };
        }

        public static Page CreateFeedPage()
        {
            return new ISFeedPage() { BindingContext = new ISFeedPageViewModel() };
        }

        public static Page CreateSearchPage(string searchText = null)
        {
            return new ISSearchPage() { BindingContext = new ISSearchViewModel() { SearchText = searchText } };
        }

        public static Page CreateNotificationPage(bool showBadge)
        {
            return new ISNotificationPage() { BindingContext = new ISNotificationViewModel() { ShowBadge = showBadge} };
        }

        /// <summary>
        /// Refills the static GecoUserItem. A non-empty param fetches through IGecoUserService
        /// using the id of the GecoUserItem already stored. That property must therefore be set
        /// beforehand, or a NullReferenceException follows.
        /// </summary>
        private static async Task LoadGecoUserDataAsync(string param)
        {
            if (!string.IsNullOrEmpty(param))
            {
               var gecoUser = await DependencyService.Get<IGecoUserService>().GetGecoUserAsync(new GecoUserRequest(GecoUserItem.IdGecoUser), true);
               GecoUserItem = new GecoUserItem(gecoUser);
            }
            else
            {
                // A null or empty param falls back to the service's OwnUser, wrapped in a new
                // GecoUserItem.
                var inStoriesUserService = Facades.Get<IInStoriesUserService>();
				InStoriesPageFactory.GecoUserItem = new GecoUserItem(inStoriesUserService.OwnUser);
            }
        }
    }
}
