/*
 * Holds string keys named after a messaging center as public constants, grouped loosely by
 * feature: app lifecycle, keyboard and page refresh, video grid, in-stories, zoom, quiz, theme,
 * and a run of boost-the-change steps. Because they are const, each value is compiled into every
 * assembly that references it, so a changed value takes effect only once those callers are
 * rebuilt. Every value here is distinct from all the others.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// A static class with only const members, so it holds no state and cannot be instantiated.
    /// </summary>
    public static class MessagingCenterConstants
    {
        /// <summary>
        /// Unlike the other keys, the two lifecycle keys are short words rather than a copy of the
        /// constant's name.
        /// </summary>
        public const string MESSAGING_CENTER_APP_EVENT_RESUME = "AppResume";
        public const string MESSAGING_CENTER_APP_EVENT_SLEEP = "AppSleep";
        /// <summary>
        /// From here on, each value repeats its constant's name exactly, except the in-stories
        /// gallery key below, so a key found at runtime leads straight back to its constant.
        /// </summary>
        public const string MESSAGING_CENTER_KEYBOARD = "MESSAGING_CENTER_KEYBOARD";
        public const string MESSAGING_CENTER_RESIZABLE_PAGE = "MESSAGING_CENTER_RESIZABLE_PAGE";
        public const string MESSAGING_CENTER_ON_TOUCH_EVENT = "MESSAGING_CENTER_ON_TOUCH_EVENT";
        public const string MESSAGING_CENTER_REFRESH_PAGE = "MESSAGING_CENTER_REFRESH_PAGE";
        public const string MESSAGING_CENTER_REFRESH_ARTICLE_PAGE = "MESSAGING_CENTER_REFRESH_ARTICLE_PAGE";
        public const string MESSAGING_CENTER_UPDATE_PAGE = "MESSAGING_CENTER_UPDATE_PAGE";
        public const string MESSAGING_CENTER_TAPPED_TOPIC = "MESSAGING_CENTER_TAPPED_TOPIC";
        /// <summary>
        /// The video grid keys cover scroll and orientation changes, then mute, play and play
        /// gallery, and finally unsubscribe.
        /// </summary>
        public const string MESSAGING_CENTER_VIDEOGRID_SCROLLED = "MESSAGING_CENTER_VIDEOGRID_SCROLLED";
        public const string MESSAGING_CENTER_VIDEOGRID_ORIENTATION_CHANGED = "MESSAGING_CENTER_VIDEOGRID_ORIENTATION_CHANGED";
        public const string MESSAGING_CENTER_VIDEOGRID_MUTE = "MESSAGING_CENTER_VIDEOGRID_MUTE";
        public const string MESSAGING_CENTER_VIDEOGRID_PLAY = "MESSAGING_CENTER_VIDEOGRID_PLAY";
        public const string MESSAGING_CENTER_VIDEOGRID_PLAY_GALLERY = "MESSAGING_CENTER_VIDEOGRID_PLAY_GALLERY";
        public const string MESSAGING_CENTER_VIDEOGRID_UNSUBSCRIBE = "MESSAGING_CENTER_VIDEOGRID_UNSUBSCRIBE";
        public const string MESSAGING_CENTER_MULTIVIDEO_STOP = "MESSAGING_CENTER_MULTIVIDEO_STOP";
        public const string MESSAGING_CENTER_VERTICAL_CAROUSEL_POSITION_CHANGED = "MESSAGING_CENTER_VERTICAL_CAROUSEL_POSITION_CHANGED";
        public const string MESSAGING_CENTER_ZDT_MINI_TEMPLATE_TAP = "MESSAGING_CENTER_ZDT_MINI_TEMPLATE_TAP";
        public const string MESSAGING_CENTER_ZDT_LOAD_SUGGESTIONS = "MESSAGING_CENTER_ZDT_LOAD_SUGGESTIONS";
        public const string MESSAGING_CENTER_FLOWLISTVIEW_VISIBLE_VIDEO_CHANGED = "MESSAGING_CENTER_FLOWLISTVIEW_VISIBLE_VIDEO_CHANGED";
        public const string MESSAGING_CENTER_UPDATE_AVATAR = "MESSAGING_CENTER_UPDATE_AVATAR";
        /// <summary>
        /// The in-stories keys share the INSTORIES prefix in both the name and the value.
        /// </summary>
        public const string MESSAGING_CENTER_INSTORIES_UNSUBSCRIBE = "MESSAGING_CENTER_INSTORIES_UNSUBSCRIBE";
        public const string MESSAGING_CENTER_INSTORIES_START_VIDEO = "MESSAGING_CENTER_INSTORIES_START_VIDEO";
        public const string MESSAGING_CENTER_INSTORIES_MUTE_VIDEO = "MESSAGING_CENTER_INSTORIES_MUTE_VIDEO";
        /// <summary>
        /// The value puts the name's words in a different order, GALLERY before START_VIDEO, so a
        /// text search for the constant's name will not find this string.
        /// </summary>
        public const string MESSAGING_CENTER_INSTORIES_START_VIDEO_GALLERY = "MESSAGING_CENTER_INSTORIES_GALLERY_START_VIDEO";
        public const string MESSAGING_CENTER_INSTORIES_SHOW_NOTIFICATIONS_BADGE = "MESSAGING_CENTER_INSTORIES_SHOW_NOTIFICATIONS_BADGE";
        /// <summary>
        /// The zoom keys come as a trio: initialize, started and ended.
        /// </summary>
        public const string MESSAGING_CENTER_ZOOM_INITIALIZE = "MESSAGING_CENTER_ZOOM_INITIALIZE";
        public const string MESSAGING_CENTER_ZOOM_STARTED = "MESSAGING_CENTER_ZOOM_STARTED";
        public const string MESSAGING_CENTER_ZOOM_ENDED = "MESSAGING_CENTER_ZOOM_ENDED";
        /// <summary>
        /// The quiz keys cover a life change, game over and two kinds of tap.
        /// </summary>
        public const string MESSAGING_CENTER_QUIZ_LIFE_CHANGE = "MESSAGING_CENTER_QUIZ_LIFE_CHANGE";
        public const string MESSAGING_CENTER_QUIZ_GAME_OVER = "MESSAGING_CENTER_QUIZ_GAME_OVER";
        public const string MESSAGING_CENTER_QUIZ_LETTER_TAP = "MESSAGING_CENTER_QUIZ_LETTER_TAP";
        public const string MESSAGING_CENTER_QUIZ_SQUEEZ_ANSWER_TAP = "MESSAGING_CENTER_QUIZ_SQUEEZ_ANSWER_TAP";
        public const string MESSAGING_CENTER_THEME_CHANGE = "MESSAGING_CENTER_THEME_CHANGE";
        public const string MESSAGING_CENTER_PRODUCT_TOUR_SEARCH_FAQ_TAP = "MESSAGING_CENTER_PRODUCT_TOUR_SEARCH_FAQ_TAP";
        public const string MESSAGING_CENTER_BACK_FROM_FAVOURITES = "MESSAGING_CENTER_BACK_FROM_FAVOURITES";
        /// <summary>
        /// Each boost-the-change key carries the BOOST_THE_CHANGE prefix in both the name and the
        /// value, which sets it apart from the similar generic keys that follow.
        /// </summary>
        public const string MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO = "MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO";
        public const string MESSAGING_CENTER_BOOST_THE_CHANGE_SELECTION_CHANGED = "MESSAGING_CENTER_BOOST_THE_CHANGE_SELECTION_CHANGED";
        public const string MESSAGING_CENTER_BOOST_THE_CHANGE_CAN_GO_NEXT = "MESSAGING_CENTER_BOOST_THE_CHANGE_CAN_GO_NEXT";
        public const string MESSAGING_CENTER_BOOST_THE_CHANGE_MODIFY_SUBCATEGORY = "MESSAGING_CENTER_BOOST_THE_CHANGE_MODIFY_SUBCATEGORY";
        public const string MESSAGING_CENTER_BOOST_THE_CHANGE_SUBCATEGORY_SELECTED = "MESSAGING_CENTER_BOOST_THE_CHANGE_SUBCATEGORY_SELECTED";
        public const string MESSAGING_CENTER_BOOST_THE_CHANGE_CATEGORY_SELECTED = "MESSAGING_CENTER_BOOST_THE_CHANGE_CATEGORY_SELECTED";
        public const string MESSAGING_CENTER_BOOST_THE_CHANGE_OBSERVATION_SELECTED = "MESSAGING_CENTER_BOOST_THE_CHANGE_OBSERVATION_SELECTED";
        public const string MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE = "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE";
        public const string MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT = "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT";
        public const string MESSAGING_CENTER_BOOST_THE_CHANGE_ACTIVITY_LIST_VISIBILITY = "MESSAGING_CENTER_BOOST_THE_CHANGE_ACTIVITY_LIST_VISIBILITY";
        public const string MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO_GALLERY = "MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO_GALLERY";
        /// <summary>
        /// Differs from the boost-the-change send photo gallery key only by that prefix, so the two
        /// strings are not equal.
        /// </summary>
        public const string MESSAGING_CENTER_SEND_PHOTO_GALLERY = "MESSAGING_CENTER_SEND_PHOTO_GALLERY";
        public const string MESSAGING_CENTER_HOME_CARDS_LOADED = "MESSAGING_CENTER_HOME_CARDS_LOADED";
    }
}
