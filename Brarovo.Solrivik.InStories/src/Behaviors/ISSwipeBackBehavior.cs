using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Behaviors
{
    /// <summary>
    /// A swipe from the left edge (reported by the platform) goes back to the previous page of
    /// the InStories stack.
    /// </summary>
    public class ISSwipeBackBehavior : Behavior<ContentPage>
    {
        public void Swiped(ContentPage page, bool swiped)
        {
            if (swiped && page?.Navigation?.NavigationStack?.Count > 1 && page.Navigation.NavigationStack.Last() == page)
            {
                page.Navigation.PopAsync();
            }
        }
    }
}
