using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Behaviors
{
    /// <summary>
    /// Back navigation by a swipe from the left border of a BoostTheChange page. The platform
    /// renderers of the swipeable lists detect the gesture and call Swiped with the page.
    /// </summary>
    public class BCSwipeBackBehavior : Behavior<ContentPage>
    {
        /// <summary>
        /// Pops the page from its stack; the first page of a stack stays.
        /// </summary>
        public void Swiped(ContentPage page, bool swiped)
        {
            if (swiped && page?.Navigation?.NavigationStack?.Count > 1)
            {
                page.Navigation.PopAsync();
            }
        }
    }
}
