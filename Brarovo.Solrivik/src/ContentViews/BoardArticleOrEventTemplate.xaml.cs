/*
 * Lays out one grid cell for a board item, setting its margins, the comment-count column, the
 * comment icon, the category background and the row heights from the item bound to it. All of this
 * runs in OnBindingContextChanged each time the binding context changes. Items that allow no
 * comments and have a title but no category get a compact layout and return early. Every other
 * item takes the general path, where row heights differ between iOS and other platforms.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoardArticleOrEventTemplate : Grid
    {
        /// <summary>
        /// Two-way bindable property with a null default; nothing in this class reads it.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(BoardArticleOrEventTemplate), null, BindingMode.TwoWay);

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public BoardArticleOrEventTemplate() => InitializeComponent();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A context that is not a BoardsItem, including null, returns before any change, so
            // the cell keeps whatever layout it had before.
            var boardsItem = BindingContext as BoardsItem;
            if (boardsItem is null)
                return;

            // Column index 0 gets the wider margin on the left; any other index gets it on the
            // right, so index 1 gives (3,3,8,3).
            Margin = boardsItem.ListViewColumnIndex == 0 ? new Thickness(8, 3, 3, 3) : new Thickness(3, 3, 8, 3);
            if (!boardsItem.AllowsComments)
            {
                var hasCategory = !string.IsNullOrEmpty(boardsItem.Category?.Name);
                var hasTitle = !string.IsNullOrEmpty(boardsItem.Title);
                // Compact case: the comment column, comment icon and category background are
                // hidden, and row 2 collapses to 0.
                if (!hasCategory && hasTitle)
                {
                    // Width 1 is the same value the general path uses when no comment count is
                    // shown.
                    DataGrid.ColumnDefinitions[3].Width = 1;
                    CountCommentsLabel.TextColor = Color.Transparent;
                    CommentsIcon.Source = null;
                    CategoryBorder.BackgroundColor = Color.Transparent;

                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        DataGrid.RowDefinitions[0].Height = 10;
                        DataGrid.RowDefinitions[2].Height = 0;
                        TitleLabel.Margin = new Thickness(0, 0, 0, -12);
                    }
                    else
                    {
                        DataGrid.RowDefinitions[0].Height = 10;
                        DataGrid.RowDefinitions[2].Height = 0;
                        TitleLabel.Margin = new Thickness(0, 4, 0, -14);
                    }
                    return;
                }
            }

            var countCommentsNameColor= Color.Transparent;
            var countCommentsColumnWidth = 1;
            string imageCommentSource = null;
            // The count column and dark text appear only when comments are allowed and at least
            // one exists; with zero comments the icon still shows, in its white variant.
            if (boardsItem.AllowsComments && boardsItem.CountComments > 0)
            {
                countCommentsColumnWidth = 20;
                countCommentsNameColor = Color.FromHex("#212121");
            }
            if (boardsItem.AllowsComments)
            {
                imageCommentSource = boardsItem.CountComments == 0 ? "ic_chat_white.png" : "ic_chat_black.png";
            }
            DataGrid.ColumnDefinitions[3].Width = countCommentsColumnWidth;
            CountCommentsLabel.TextColor = countCommentsNameColor;
            CommentsIcon.Source = imageCommentSource;

            var categoryBackgroundColor = Color.Transparent;
            if (!string.IsNullOrEmpty(boardsItem.Category?.Name))
            {
                categoryBackgroundColor = Color.Black;
            }
            CategoryBorder.BackgroundColor = categoryBackgroundColor;

            // On iOS rows 0 and 2 never collapse; a missing title only shrinks row 0 from 10 to 6.
            if (Device.RuntimePlatform == Device.iOS)
            {
                var topHeightFirstRow = 6;
                if(!string.IsNullOrEmpty(boardsItem.Title))
                {
                    topHeightFirstRow = 10;
                }
                DataGrid.RowDefinitions[0].Height = topHeightFirstRow;
                DataGrid.RowDefinitions[2].Height = 8;
                TitleLabel.Margin = new Thickness(0);
            }
            else
            {
                var firstRowHeight = 0;
                var thirdRowHeight = 0;
                // On other platforms, with no title both rows collapse to 0 and the title label is
                // pulled up 14 units.
                var titleMargin = new Thickness(0, -14, 0, 0);
                if (!string.IsNullOrEmpty(boardsItem.Title))
                {
                    firstRowHeight = 10;
                    thirdRowHeight = 8;
                    titleMargin = new Thickness(0);
                }

                DataGrid.RowDefinitions[0].Height = firstRowHeight;
                DataGrid.RowDefinitions[2].Height = thirdRowHeight;
                TitleLabel.Margin = titleMargin;
            }
        }
    }
}
