using System;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Utils;
using Brarovo.Solrivik.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Root of the INET area: the navigation stack of its pages (the home first) and the slide-up
    /// menu with the user's favourites and the rest of the menu. One instance is shared; NewInstance
    /// replaces it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RootPage : RootPageXaml
    {
        private const int MENU_COLUMNS = 4;
        private const int FAVORITES_ITEM_HEIGHT = 55;
        private const int MENU_ITEM_HEIGHT = 90;

        private static RootPage rootPage;

        private readonly Logger log = LoggerFactory.GetLogger(typeof(RootPage));
        private readonly MenuResizeHandler menuResizeHandler;
        private MenuBuilder menuBuilder = new MenuBuilder();
        private bool isMenuLoaded;
        private double menuWidth;
        private bool isDrawingMenu;

        private RootPage(Page page)
        {
            InitializeComponent();

            BindingContext = new MenuViewModel();
            BindingContext.CloseMenu += OnCloseMenu;

            menuResizeHandler = new MenuResizeHandler(SlideUpMenu, MenuIcon);

            SetFirstPage(page ?? CreateHomePage());

            MessagingCenter.Subscribe<MenuItemContentView>(this, MenuItemContentView.EVENT_ITEM_TAPPED, OnMenuItemTapped);
            MessagingCenter.Subscribe<MenuItemContentView, MenuDragMessage>(this, MenuItemContentView.EVENT_DRAG_STARTED, OnMenuDragStarted);
            MessagingCenter.Subscribe<MenuItemContentView, MenuDragMessage>(this, MenuItemContentView.EVENT_DRAG_FINISHED, OnMenuDragFinished);
        }

        /// <summary>
        /// The navigation stack shown by the root page.
        /// </summary>
        public CustomNavigationPage CurrentNavigation { get; private set; }

        #region Instances

        /// <summary>
        /// The shared root page, built on the home when there is none. A given page becomes the
        /// first page of its stack.
        /// </summary>
        public static RootPage Instance(Page navigation = null)
        {
            if (rootPage == null)
            {
                rootPage = new RootPage(navigation);
            }
            else if (navigation != null)
            {
                rootPage.SetFirstPage(navigation);
            }

            return rootPage;
        }

        public static Task<RootPage> InstanceAsync(Page page)
        {
            return Device.InvokeOnMainThreadAsync(() => Instance(page));
        }

        /// <summary>
        /// A new root page (on the given page, else on the home) replaces the shared one.
        /// </summary>
        public static RootPage NewInstance(Page page)
        {
            rootPage?.Release();
            rootPage = new RootPage(page);
            return rootPage;
        }

        /// <summary>
        /// The shared root page back on the home, with the given page pushed over it.
        /// </summary>
        public static RootPage InstanceHome(Page page)
        {
            var root = Instance();
            root.GoHome();
            // The home has the menu bar, which the pages of another area may have hidden (the
            // BoostTheChange pages hide it when they appear).
            root.ShowSlideUpMenu();

            if (page != null)
            {
                root.CurrentNavigation.PushAsync(page, false).ConfigureAwait(false);
            }

            return root;
        }

        private static Page CreateHomePage()
        {
            return new HomePage
            {
                BindingContext = new HomeViewModel()
            };
        }

        private void Release()
        {
            BindingContext.CloseMenu -= OnCloseMenu;
            MessagingCenter.Unsubscribe<MenuItemContentView>(this, MenuItemContentView.EVENT_ITEM_TAPPED);
            MessagingCenter.Unsubscribe<MenuItemContentView, MenuDragMessage>(this, MenuItemContentView.EVENT_DRAG_STARTED);
            MessagingCenter.Unsubscribe<MenuItemContentView, MenuDragMessage>(this, MenuItemContentView.EVENT_DRAG_FINISHED);
        }

        #endregion

        #region Navigation

        private void SetFirstPage(Page page)
        {
            var navigation = new CustomNavigationPage(page);
            CurrentNavigation = navigation;
            PageContainer.Content = navigation;

            InetGlobals.HasFirstInitialPage = !(page is HomePage);
            SetNavigationActions();
        }

        private void GoHome()
        {
            if (CurrentNavigation.RootPage is HomePage)
            {
                CurrentNavigation.PopToRootAsync(false).ConfigureAwait(false);
            }
            else
            {
                SetFirstPage(CreateHomePage());
            }
        }

        /// <summary>
        /// The navigation service pushes the INET pages on this stack.
        /// </summary>
        private void SetNavigationActions()
        {
            DependencyService.Get<INavigationService>().SetNavigationActions(new NavigationActions
            {
                NavigateAsync = page => CurrentNavigation.PushAsync(page),
                NavigateModalAsync = ShowModalAsync,
                NavigatePopupAsync = page => PopupNavigation.Instance.PushAsync(page),
                PopModalAsync = () => Navigation.PopModalAsync()
            });
        }

        /// <summary>
        /// Shows a page modally over the root page and its menu.
        /// </summary>
        public Task ShowModalAsync(Page page)
        {
            return Device.InvokeOnMainThreadAsync(() => Navigation.PushModalAsync(page));
        }

        /// <summary>
        /// The back key: closes the open menu, lets the page on top handle it, pops the stack, or
        /// returns from a first page other than the home to the home. False when there is nothing
        /// to go back to (or a modal page is shown, which the platform closes).
        /// </summary>
        public async Task<bool> HandleBackButtonPressed()
        {
            if (Navigation.ModalStack.Count > 0)
            {
                return false;
            }

            if (menuResizeHandler.MenuStatus != MenuResizeHandler.MenuStatusEnum.Closed)
            {
                await menuResizeHandler.CloseSlideUpMenuAsync();
                return true;
            }

            var currentPage = CurrentNavigation.CurrentPage;
            if (CurrentNavigation.Navigation.NavigationStack.Count > 1)
            {
                if (!currentPage.SendBackButtonPressed())
                {
                    await CurrentNavigation.PopAsync();
                }
                return true;
            }

            if (currentPage.SendBackButtonPressed())
            {
                return true;
            }

            if (InetGlobals.HasFirstInitialPage)
            {
                SetFirstPage(CreateHomePage());
                return true;
            }

            return false;
        }

        #endregion

        #region Slide-up menu

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!isMenuLoaded)
            {
                BindingContext.LoadMenu();
                isMenuLoaded = true;
                DrawMenu();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Drawn again only for a new width (orientation), after the layout pass that gave it:
            // drawing changes the grids, which lays the page out again.
            if (width > 0 && width != menuWidth)
            {
                menuWidth = width;
                Device.BeginInvokeOnMainThread(DrawMenu);
            }
            else
            {
                PlaceSlideUpMenu();
            }
        }

        /// <summary>
        /// The page stack fills the screen above the favourites bar; the menu's top 55 are that
        /// bar, the rest hangs below the screen until the menu is opened. Without the bar (hidden)
        /// the stack takes the whole screen.
        /// </summary>
        private void PlaceSlideUpMenu()
        {
            var width = MainLayout.Width;
            var height = MainLayout.Height;
            if (width <= 0 || height <= 0)
            {
                return;
            }

            var barHeight = SlideUpMenu.IsVisible ? FAVORITES_ITEM_HEIGHT : 0;
            var menuHeight = SlideUpMenu.Measure(width, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request.Height;

            AbsoluteLayout.SetLayoutFlags(PageContainer, AbsoluteLayoutFlags.None);
            AbsoluteLayout.SetLayoutBounds(PageContainer, new Rectangle(0, 0, width, height - barHeight));
            AbsoluteLayout.SetLayoutBounds(SlideUpMenu, new Rectangle(0, height - FAVORITES_ITEM_HEIGHT, width, Math.Max(menuHeight, FAVORITES_ITEM_HEIGHT)));
        }

        private void DrawMenu()
        {
            // The tiles are sized from the grids' width, known once the page is laid out.
            if (!isMenuLoaded || isDrawingMenu || MainLayout.Width <= 0)
            {
                return;
            }

            // The grids get their width from the menu's place.
            PlaceSlideUpMenu();
            if (FavoritesGrid.Width <= 0 || MenuGrid.Width <= 0)
            {
                return;
            }

            // Adding the tiles lays the page out again (OnSizeAllocated), which must not draw again
            // while this draw runs.
            isDrawingMenu = true;
            try
            {
                menuBuilder = new MenuBuilder();
                menuBuilder.Draw(FavoritesGrid, MENU_COLUMNS, FAVORITES_ITEM_HEIGHT, BindingContext.FavoriteMenuItems.Where(item => item != null).ToList(), true);
                menuBuilder.Draw(MenuGrid, MENU_COLUMNS, MENU_ITEM_HEIGHT, BindingContext.MenuItems.ToList(), false);
                MarkLastMenuItemAsSelected();
                PlaceSlideUpMenu();
            }
            finally
            {
                isDrawingMenu = false;
            }
            menuResizeHandler.Refresh();
        }

        /// <summary>
        /// False while a page has hidden the menu bar.
        /// </summary>
        public bool IsSlideUpMenuVisible => SlideUpMenu.IsVisible;

        /// <summary>
        /// Hides the menu bar (detail pages, video...). Returns this root page.
        /// </summary>
        public RootPage HideSlideUpMenu(bool animated = true)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await menuResizeHandler.CloseSlideUpMenuAsync(animated ? 150 : 1);
                SlideUpMenu.IsVisible = false;
                PlaceSlideUpMenu();
            });
            return this;
        }

        /// <summary>
        /// Shows the menu bar again, closed. Returns this root page.
        /// </summary>
        public RootPage ShowSlideUpMenu()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                SlideUpMenu.IsVisible = true;
                PlaceSlideUpMenu();
            });
            return this;
        }

        /// <summary>
        /// Whether the page uses the iOS safe area while the menu is hidden.
        /// </summary>
        public RootPage SetUseSafeAreaFromHideMenu(bool useSafeArea)
        {
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), useSafeArea);
            return this;
        }

        /// <summary>
        /// Marks the tile of the menu item the page on top was opened from.
        /// </summary>
        public void MarkLastMenuItemAsSelected()
        {
            var menuItem = (CurrentNavigation?.CurrentPage as IMenuTracker)?.GetMenuItem();
            menuBuilder.MarkAsSelected(menuItem);
        }

        private void OnMenuButtonTapped(object sender, EventArgs e)
        {
            if (menuResizeHandler.MenuStatus == MenuResizeHandler.MenuStatusEnum.Opened)
            {
                menuResizeHandler.CloseSlideUpMenuAsync().ConfigureAwait(false);
            }
            else
            {
                menuResizeHandler.OpenSlideUpMenuAsync().ConfigureAwait(false);
            }
        }

        private void OnCloseMenu(object sender, EventArgs e)
        {
            menuResizeHandler.CloseSlideUpMenuAsync().ConfigureAwait(false);
        }

        private async void OnMenuItemTapped(MenuItemContentView menuItemContentView)
        {
            var menuItem = InetGlobals.Menu?.FirstOrDefault(item => item.Id == menuItemContentView.MenuItemId);
            if (menuItem == null)
            {
                return;
            }

            try
            {
                await menuResizeHandler.CloseSlideUpMenuAsync();
                await NavigationServiceFacade.NavigateAsync(menuItem.ToNavigationProperties());
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private void OnMenuDragStarted(MenuItemContentView menuItemContentView, MenuDragMessage message)
        {
            menuBuilder.StartVibrateAnimation();
        }

        /// <summary>
        /// A tile dropped on another swaps both (a favourite and a menu item trade places).
        /// </summary>
        private async void OnMenuDragFinished(MenuItemContentView menuItemContentView, MenuDragMessage message)
        {
            await menuBuilder.StopVibrateAnimation();

            if (message?.Item1 == null || message.Item2 == null || !long.TryParse(message.Item1.ToString(), out var draggedId))
            {
                return;
            }

            var droppedOnId = (long)message.Item2;
            var draggedItem = InetGlobals.Menu?.FirstOrDefault(item => item.Id == draggedId);
            var droppedOnItem = InetGlobals.Menu?.FirstOrDefault(item => item.Id == droppedOnId);
            if (draggedItem == null || droppedOnItem == null || draggedId == droppedOnId)
            {
                return;
            }

            BindingContext.SwapItems(draggedItem, droppedOnItem);
            menuBuilder.SwapItems(draggedId, droppedOnId);
        }

        #endregion
    }
}
