/*
 * Keeps shared menu values in one static class: drag and swipe thresholds, toolbar and item sizes,
 * a favourites count, animation and click timing figures, and string identifiers for menu events.
 * Being const, they are copied into calling assemblies, which must be rebuilt after a change.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public static class InetMenuConstants
    {
        public const int MAX_DRAG_FOR_CLICK = 10;
        public const int MAX_DRAG_FOR_LONG_CLICK = 50;
        public const double SWIPE_REQUIRED_SPEED = 0.5;

        public const int FAVORITES_TOOLBAR_HEIGHT = 55;
        public const double FAVORITES_TOOLBAR_HEIGHT_DOUBLE = 55;
        /// <summary>
        /// Built through the implicit double-to-GridLength conversion as an absolute height of 55;
        /// both toolbar height constants must be kept equal by hand.
        /// </summary>
        public static readonly GridLength FAVORITES_TOOLBAR_GRID_HEIGHT = FAVORITES_TOOLBAR_HEIGHT_DOUBLE;

        public const int MENU_ITEM_HEIGHT = 80;
        public const double ITEM_OPACITY = 0.65;
        public static readonly Thickness ITEM_PADDING = new Thickness(2,2,2,2);

        public const int TOTAL_FAVORITES = 4;

        public const int ANIMATION_RATE = 8;

        public const int LONG_CLICK_TIME = 500;

        public const int CLICK_MAX_DURATION = 125;

        public const string EVENT_MENU_SWIPE_TOP = "MenuSwipeTop";
        public const string EVENT_MENU_SWIPE_DOWN = "MenuSwipeDown";
        public const string EVENT_MENU_SWIPE_LEFT = "MenuSwipeLeft";
        public const string EVENT_MENU_SWIPE_RIGHT = "MenuSwipeRight";
        public const string EVENT_MENU_ITEM_TAPPED = "MenuItemTapped";
        public const string EVENT_ID_OPEN_CLOSE_MENU = "OpenCloseSlideUpMenu";
        public const string EVENT_ID_NAVIGATE = "Navigate";
    }
}
