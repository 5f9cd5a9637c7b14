/*
 * Loads the public landing content into one flat list of sections and a menu, and turns taps on
 * them, or on the employee access, into navigation. All three commands end in OpenRouteAsync,
 * which opens an external URL on the device, replaces the main page when the created page is the
 * login page, and otherwise pushes the page on the current navigation. Loading starts from the
 * constructor without being awaited; the collections start empty and are replaced as a whole once
 * the content arrives.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Factory;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// The public home (route /public/home, shown signed out): the public landing's sections
    /// (about us, news, careers) and menu, each opening its route in the public area, and the
    /// employee access that goes to the login.
    /// </summary>
    public class PublicHomeViewModel : BaseViewModel
    {
        readonly IPublicLandingService publicLandingService = DependencyService.Get<IPublicLandingService>();

        ObservableCollection<PublicSection> sections = new ObservableCollection<PublicSection>();
        ObservableCollection<PublicMenu> menu = new ObservableCollection<PublicMenu>();

        public PublicHomeViewModel() : base(null)
        {
            // The navigation task is started and not awaited; OpenRouteAsync catches and logs its
            // own errors. A null item, or one without a route, stops at its early return.
            SectionTappedCommand = new Command<PublicSection>(section => OpenRouteAsync(section?.Route).ConfigureAwait(false));
            MenuTappedCommand = new Command<PublicMenu>(item => OpenRouteAsync(item?.Route).ConfigureAwait(false));
            EmployeeAccessCommand = new Command(() => OpenRouteAsync(RoutesConstants.LOGIN_ROUTE).ConfigureAwait(false));
            LoadAsync().ConfigureAwait(false);
        }

        public ICommand SectionTappedCommand { get; }

        public ICommand MenuTappedCommand { get; }

        public ICommand EmployeeAccessCommand { get; }

        public ObservableCollection<PublicSection> Sections
        {
            get => sections;
            set => SetProperty(ref sections, value);
        }

        public ObservableCollection<PublicMenu> Menu
        {
            get => menu;
            set => SetProperty(ref menu, value);
        }

        async Task LoadAsync()
        {
            IsBusy = true;
            try
            {
                var content = await publicLandingService.GetPublicContent();
                // A null content leaves both collections as they were, which on the first load
                // means empty.
                if (content != null)
                {
                    // Order is about-us items, then news, then careers; a missing group adds
                    // nothing, e.g. 2 about-us items, null news and 3 careers give 5 sections.
                    Sections = new ObservableCollection<PublicSection>(
                        (content.AboutUs ?? Enumerable.Empty<PublicSection>())
                        .Concat(content.News ?? Enumerable.Empty<PublicSection>())
                        .Concat(content.Career ?? Enumerable.Empty<PublicSection>()));
                    Menu = new ObservableCollection<PublicMenu>(content.Menu ?? Enumerable.Empty<PublicMenu>());
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The login replaces the public area; the public routes open on top of the public home;
        /// web addresses open in the browser.
        /// </summary>
        async Task OpenRouteAsync(string route)
        {
            if (string.IsNullOrEmpty(route))
            {
                return;
            }

            try
            {
                // External addresses skip the page factory.
                if (RouterUtils.IsExternalURL(route))
                {
                    Device.OpenUri(new Uri(route));
                    return;
                }

                // The factory builds the page for the route; a null result is ignored.
                var page = await InetPageFactory.CreatePageAsync(new NavigationProperties { Route = route });
                if (page is LoginPage)
                {
                    // The login is wrapped in a new CustomNavigationPage so it starts its own
                    // navigation stack.
                    await App.CurrentApp.ChangeMainPageOnMainThreadAsync(new CustomNavigationPage(page));
                }
                else if (page != null)
                {
                    await PushAsync(page);
                }
            }
            catch (Exception e)
            {
                // Errors from the factory, the browser or the navigation are only logged, and the
                // tap then shows nothing.
                log.WriteLine(e);
            }
        }
    }
}
