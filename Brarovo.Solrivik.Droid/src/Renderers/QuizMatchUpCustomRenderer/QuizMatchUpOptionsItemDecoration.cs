/*
 * Adds equal spacing around each option cell in the grid.
 */
using Android.Graphics;
using Android.Views;
using Android.Content;

using Java.Lang;
using AndroidX.RecyclerView.Widget;
using Brarovo.Solrivik.Droid;

namespace Brarovo.Solrivik.Droid.Renderers.QuizMatchUpCustomRenderer
{
    public class QuizMatchUpOptionsItemDecoration : RecyclerView.ItemDecoration
    {
        private bool _hasTwoRows;

        public QuizMatchUpOptionsItemDecoration(bool hasTwoRows)
        {
            _hasTwoRows = hasTwoRows;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            // The horizontal spacing is 20 when the flag is true and 8 otherwise; the vertical
            // spacing is always 8. Both values pass through DPtoPixels.ConvertPxToDP.
            var horizontalSpace = DPtoPixels.ConvertPxToDP(_hasTwoRows ? 20 : 8);
            var verticalSpace = DPtoPixels.ConvertPxToDP(8);

            outRect.Left = horizontalSpace;
            outRect.Right = horizontalSpace;

            outRect.Bottom = verticalSpace;
            outRect.Top = verticalSpace;
        }
    }
}
