using System;
using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Flow list of an article's detail. It tells when its first row comes into view and when it
    /// leaves it, so a page can show or hide its header bar as the user scrolls.
    /// </summary>
    public class ArticleDetailFlowListView : FlowListView
    {
        public event EventHandler OnFirstItemAppearing;

        public event EventHandler OnFirstItemDisappearing;

        /// <summary>
        /// Back to the first row, without animation; nothing when the list is empty.
        /// </summary>
        public void ScrollToTop()
        {
            var first = FlowItemsSource?.Cast<object>().FirstOrDefault();
            if (first != null)
            {
                FlowScrollTo(first, ScrollToPosition.Start, false);
            }
        }

        public ArticleDetailFlowListView()
        {
            ItemAppearing += (sender, e) =>
            {
                if (e.ItemIndex == 0)
                {
                    OnFirstItemAppearing?.Invoke(this, EventArgs.Empty);
                }
            };
            ItemDisappearing += (sender, e) =>
            {
                if (e.ItemIndex == 0)
                {
                    OnFirstItemDisappearing?.Invoke(this, EventArgs.Empty);
                }
            };
        }
    }
}
