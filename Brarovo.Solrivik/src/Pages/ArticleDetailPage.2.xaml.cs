/*
 * Partial page code that toggles one comment grid: the comments handler shows it, and the send
 * handler hides it again.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class ArticleDetailPage
    {
        public ArticleDetailPage()
        {
            InitializeComponent();
        }

		void GoToComments(object sender, System.EventArgs e)
		{
			TextCommentGrid.IsVisible = true;
		}

		void SendCommentOrAnswer(object sender, System.EventArgs e)
		{
			// Hiding is queued on the main thread, where Xamarin.Forms view properties should be
			// changed.
			Device.BeginInvokeOnMainThread(() =>
			{
				TextCommentGrid.IsVisible = false;
			});
		}
    }
}
