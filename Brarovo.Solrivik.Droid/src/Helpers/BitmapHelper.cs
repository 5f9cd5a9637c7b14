using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Brarovo.Solrivik.Droid.Helpers
{
    /// <summary>
    /// Extension helpers for loading bitmaps at a reduced size and freeing their native memory.
    /// </summary>
    public static class BitmapHelper
    {
        /// <summary>
        /// Manually releases the bitmap used as Source on the BitmapDrawable of target ImageView
        /// </summary>
        /// <param name="imageView">Image view whose source bitmap will be disposed</param>
        public static void RecycleBitmap(this ImageView imageView)
        {
            // A null view is ignored, and so is a view with no drawable.
            if (imageView == null) return;
            var drawable = imageView.Drawable;
            if (drawable != null)
            {
                ((BitmapDrawable)drawable).Bitmap.Recycle();
            }
        }

        /// <summary>
        /// Loads a bitmap from a file by resizing it to the given size
        /// </summary>
        /// <param name="fileName">the file path</param>
        /// <param name="width">the required width of the bitmap (use with height at the same time)</param>
        /// <param name="height">the required height of the bitmap (use with width at the same time)</param>
        /// <returns>a bitmap object ready to be used in your imageview.</returns>
        public static Bitmap LoadAndResizeBitmap(this string fileName, int width, int height)
        {
            // First we get the the dimensions of the file on disk
            BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
            // With InJustDecodeBounds set, this reads only the image size and returns no bitmap.
            BitmapFactory.DecodeFile(fileName, options);

            int outHeight = options.OutHeight;
            int outWidth = options.OutWidth;

            // Next we calculate the ratios that will be used to resize the image.
            // Images are not resized if the height and width are <= the designated width and height
            int sampleSize = 1;

            // The image is subsampled only when it is larger than the target in either dimension.
            if (outHeight > height || outWidth > width)
            {
                // Integer division rounds down. For example, 4000x3000 to 1000x1000 gives
                // 3000/1000 = 3. A result of 0 or 1 means no subsampling.
                sampleSize = outWidth > outHeight
                                 ? outHeight / height
                                 : outWidth / width;
            }

            options.InSampleSize = sampleSize;
            // Must be reset before the second decode, or no pixels are loaded.
            options.InJustDecodeBounds = false;

            return BitmapFactory.DecodeFile(fileName, options);
        }
    }
}
