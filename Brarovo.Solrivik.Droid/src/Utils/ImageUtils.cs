/*
 * Loads, downsamples, resizes, rotates and encodes Android bitmaps. GetImageFromUri chains most of
 * the helpers: it reads a content URI into bytes, reads only the image bounds, picks a
 * power-of-two sample size for an 800 by 800 target, decodes, shrinks the result to fit 800,
 * rotates it by its EXIF orientation and encodes it as JPEG. DwarfImage follows a similar path for
 * in-memory bytes, scaling the longer side to a given length and encoding as PNG. Errors in the
 * EXIF and URI helpers are swallowed and yield the input bitmap, a default orientation or an empty
 * array.
 */
using Android.Graphics;
using Xamarin.CommunityToolkit.UI.Views.Options;
using Xamarin.Forms;
using Android.Content;
using Android.Media;
using BitmapFactory = Android.Graphics.BitmapFactory;
using Android.Provider;
using System;
using System.IO;
using Android.Net;
using Xamarin.Forms.Platform.Android;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Droid.Utils
{
    public static class ImageUtils
    {
        /// <summary>
        /// Maps a Forms ImageSource to the matching Forms Android handler; any other source type
        /// yields null.
        /// </summary>
        private static IImageSourceHandler GetHandler(ImageSource source)
        {
            IImageSourceHandler returnValue = null;
            if (source is Xamarin.Forms.UriImageSource)
            {
                returnValue = new ImageLoaderSourceHandler();
            }
            else if (source is Xamarin.Forms.FileImageSource)
            {
                returnValue = new FileImageSourceHandler();
            }
            else if (source is Xamarin.Forms.StreamImageSource)
            {
                returnValue = new StreamImagesourceHandler();
            }
            return returnValue;
        }

        public static async Task<Bitmap> GetBitmapFromImageSourceAsync(ImageSource source, Context context)
        {
            IImageSourceHandler handler;
            Bitmap bitmap = null;
            // With no handler the method returns null rather than throwing.
            if ((handler = GetHandler(source)) != null)
                bitmap = await handler.LoadImageAsync(source, context);
            return bitmap;
        }

        public static BitmapFactory.Options GetBitmapOptionsOfImage(byte[] imageAsBytes)
        {
            // With InJustDecodeBounds set, only OutWidth and OutHeight are filled and no pixels
            // are allocated; the returned bitmap is null and unused.
            BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
            Bitmap bitmap = BitmapFactory.DecodeByteArray(imageAsBytes, 0, imageAsBytes.Length, options);
            return options;
        }

        /// <summary>
        /// Returns the largest power of two that keeps both halved dimensions above the request.
        /// For 4000x3000 with 800x800, the halves are 2000 and 1500; at 1 both exceed 800, so the
        /// size becomes 2; at 2 the halves give 1000 and 750, and 750 is not above 800, so the
        /// result is 2. An image already within the request gives 1.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            float height = options.OutHeight;
            float width = options.OutWidth;
            double inSampleSize = 1D;

            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = (int)(height / 2);
                int halfWidth = (int)(width / 2);

                while ((halfHeight / inSampleSize) > reqHeight
                    && (halfWidth / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            return (int)inSampleSize;
        }

        public static Bitmap MaxResizeImage(Bitmap bm, int maxWidth, int maxHeight)
        {
            int width = bm.Width;
            int height = bm.Height;
            // The same instance is returned only when both sides are strictly below the limits; a
            // side equal to its limit still goes through scaling.
            if (width < maxWidth && height < maxHeight)
            {
                return bm;
            }

            // The longer side is set to its limit and the other is scaled by the same ratio, e.g.
            // 1600x1200 with an 800 limit gives ratio 2 and 800x600. A square image takes both
            // limits directly.
            if (width > height)
            {
                // landscape
                float ratio = (float)width / maxWidth;
                width = maxWidth;
                height = (int)(height / ratio);
            }
            else if (height > width)
            {
                // portrait
                float ratio = (float)height / maxHeight;
                height = maxHeight;
                width = (int)(width / ratio);
            }
            else
            {
                // square
                height = maxHeight;
                width = maxWidth;
            }

            bm = Bitmap.CreateScaledBitmap(bm, width, height, true);
            return bm;
        }

        /// <summary>
        /// Reads the EXIF orientation with the platform ExifInterface and returns a rotated copy
        /// for the three raw values matched below; any other value, or an error reading the file,
        /// returns the input bitmap.
        /// </summary>
        public static Bitmap FixRotation(string path, Bitmap bitmap)
        {
            var returnBitmap = bitmap;
            try
            {
                var ei = new ExifInterface(path);
                var orientation = ei.GetAttributeInt(ExifInterface.TagOrientation, (int)Orientation.Undefined);

                switch (orientation)
                {
                    case 6:
                        returnBitmap = RotateImage(bitmap, 90);
                        break;
                    case 3:
                        returnBitmap = RotateImage(bitmap, 180);
                        break;
                    case 8:
                        returnBitmap = RotateImage(bitmap, 270);
                        break;
                }

            }
            catch(Exception)
            {
            }
            return returnBitmap;
        }

        public static Bitmap RotateImage(Bitmap source, float angle)
        {
            var matrix = new Matrix();
            // Rotating by 90 or 270 swaps width and height in the new bitmap, and filtering
            // smooths the result.
            matrix.PostRotate(angle);
            return Bitmap.CreateBitmap(source, 0, 0, source.Width, source.Height, matrix, true);
        }

        /// <summary>
        /// Returns the input bytes untouched when they do not decode or when the longer side is
        /// already no more than side. Otherwise it scales the longer side to side, rotates by the
        /// EXIF data of filePath and encodes as PNG; for example, 3000x2000 with side 1000 gives
        /// reescale 3 and 1000x666.
        /// </summary>
        public static byte[] DwarfImage(string filePath, byte[] imageData, int side)
        {
            int newWidth, newHeight;
            float reescale;

            var originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);

            try
            {
                if (originalImage == null)
                    return imageData;

                int width = originalImage.Width;
                int height = originalImage.Height;

                if (width > height)
                {
                    reescale = (float)width / (float)side;
                    newWidth = side;
                    newHeight = (int)(height / reescale);
                }
                else if (height > width)
                {
                    reescale = (float)height / (float)side;
                    newHeight = side;
                    newWidth = (int)(width / reescale);
                }
                else
                {
                    reescale = (float)width / (float)side;
                    newHeight = side;
                    newWidth = side;
                }

                if (reescale <= 1)
                    return imageData;

                using (var scaledImage = Bitmap.CreateScaledBitmap(originalImage, newWidth, newHeight, true))
                using (var image = ExifRotateBitmap(filePath, scaledImage))
                using (var ms = new MemoryStream())
                {
                    image.Compress(Bitmap.CompressFormat.Png, 85, ms);
                    return ms.ToArray();
                }
            }
            finally
            {
                // The decoded original is disposed on every path, including the early returns.
                if (originalImage != null)
                    originalImage.Dispose();
            }
        }

        /// <summary>
        /// Scales so the longer side equals maxSize, enlarging smaller images as well, e.g. 400x200
        /// with 800 gives 800x400.
        /// </summary>
        public static Bitmap ScaleToMax(Bitmap bmp, int maxSize)
        {
            if (bmp == null)
                return null;

            var max = Math.Max(bmp.Width, bmp.Height);
            var reescale = (float)max / (float)maxSize;

            return Bitmap.CreateScaledBitmap(bmp, (int)(bmp.Width / reescale), (int)(bmp.Height / reescale), true);
        }

        public static Bitmap ExifRotateBitmap(string filePath, Bitmap bitmap)
        {
            if (bitmap == null) return null;
            var exifOrientation = ExifOrientation(filePath);
            int rotation = ExifToDegrees(exifOrientation);
            // With no rotation the input instance itself is returned rather than a copy.
            if (rotation == 0) return bitmap;
            using (var matrix = new Matrix())
            {
                matrix.PreRotate(rotation);
                return Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
            }
        }

        public static Orientation ExifOrientation(string filePath)
        {
            var orientation = (Orientation)0;
            try
            {
                var ei = new AndroidX.ExifInterface.Media.ExifInterface(filePath);
                // The integer is converted through its string form, which Enum.TryParse accepts
                // for any numeric value; a read error leaves (Orientation)0.
                var _ = Enum.TryParse(ei.GetAttributeInt(AndroidX.ExifInterface.Media.ExifInterface.TagOrientation, (int)Orientation.Undefined).ToString(), out orientation);
                return orientation;
            }
            catch (Exception)
            {
                return orientation;
            }
        }

        /// <summary>
        /// Only the three pure rotations are mapped; mirrored or transposed orientations return 0
        /// and stay unrotated.
        /// </summary>
        public static int ExifToDegrees(Orientation exifOrientation)
        {
            switch (exifOrientation)
            {
                case Orientation.Rotate90:
                    return 90;
                case Orientation.Rotate180:
                    return 180;
                case Orientation.Rotate270:
                    return 270;
                default:
                    return 0;
            }
        }

        public static byte[] GetImageFromUri(Android.Net.Uri uri)
        {
            try
            {
                // Requires Forms.Context to be the MainActivity; otherwise the cast throws, which,
                // like any other error here, results in an empty array.
                var activity = (MainActivity)Forms.Context;
                var input = activity.ContentResolver.OpenInputStream(uri);
                if (input == null)
                    return new byte[0];

                using (var stream = new MemoryStream())
                {
                    input.CopyTo(stream);
                    var data = stream.ToArray();

                    var options = ImageUtils.GetBitmapOptionsOfImage(data);
                    // Decoding with a power-of-two sample size keeps memory low before the exact
                    // resize to 800 below.
                    var sampleSize = ImageUtils.CalculateInSampleSize(options, 800, 800);
                    options.InSampleSize = sampleSize;
                    options.InJustDecodeBounds = false;

                    using (var bitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length, options))
                    {
                        if (bitmap == null)
                            return new byte[0];

                        using (var resizedBitmap = MaxResizeImage(bitmap, 800, 800))
                        {
                            // The EXIF orientation is read from the file path resolved for the
                            // URI, falling back to the URI's own path.
                            var path = PathUtils.GetPath(activity, uri) ?? uri.Path;
                            using (var finalBitmap = FixRotation(path, resizedBitmap))
                            {
                                using (var finalStream = new MemoryStream())
                                {
                                    // The final bitmap is encoded at JPEG quality 100 into a new
                                    // byte array.
                                    finalBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, finalStream);
                                    data = finalStream.ToArray();

                                    bitmap.Recycle();
                                    resizedBitmap.Recycle();

                                    return data;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return new byte[0];
        }
    }
}
