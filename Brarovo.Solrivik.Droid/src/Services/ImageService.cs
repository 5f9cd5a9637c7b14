/*
 * Bitmap helpers for the image service. Resizing stretches a bitmap to an exact size by drawing it
 * through a scale matrix. Blurring shrinks the image to 40% and runs a RenderScript intrinsic
 * blur. Filtering applies a color matrix to a Xamarin.Forms ImageSource. Sources are loaded by
 * GetBitmapAsync, which picks a Forms Android handler by source type; both GetBytesImageSource and
 * ApplyFilterAsync build on it. Results are encoded through ToByteArray extensions at quality 100.
 */
using System.Threading.Tasks;
using Android.Graphics;
using Android.Renderscripts;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Droid.Extensions;
using Brarovo.Solrivik.Droid.Services;
using System.Diagnostics;
using Brarovo.Solrivik.Droid.Helpers;
using System;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(ImageService))]
namespace Brarovo.Solrivik.Droid.Services
{
    public class ImageService : IImageService
    {
        /// <summary>
        /// Each side of a blur input is scaled by this factor, so a 1000x500 image is blurred and
        /// returned at 400x200.
        /// </summary>
        private static readonly float BITMAP_SCALE = 0.4f;
        /// <summary>
        /// The radius is applied to the shrunken image, so the blur looks stronger relative to the
        /// original size.
        /// </summary>
        private static readonly float BLUR_RADIUS = 20f;

        /// <summary>
        /// Stretches the image to exactly width by height and does not keep the aspect ratio.
        /// Fractional sizes are truncated by the int casts, and input that BitmapFactory cannot
        /// decode leaves originalImage null, which then throws.
        /// </summary>
        public byte[] ResizeImage(byte[] imageData, float width, float height)
        {
            // Load the bitmap 
            var originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);

            //Create a new image with the size we want it
            var resizedImage = Bitmap.CreateBitmap((int)width, (int)height, Bitmap.Config.Argb8888);

            // Calculate the ratio we need to resize with
            var ratioX = width / (float)originalImage.Width;
            // Example: resizing 800x600 to 400x400 gives ratioX 0.5 and ratioY about 0.667, so the
            // picture is squeezed horizontally.
            var ratioY = height / (float)originalImage.Height;

            // Create a transformation that is applied by ratio, from the source image to the destination image
            var scaleMatrix = new Matrix();
            // Scaling about the origin, together with drawing at (0, 0), maps the source corner to
            // corner onto the destination.
            scaleMatrix.SetScale(ratioX, ratioY, 0, 0);

            // Create a canvas to perform the draw operation
            var canvas = new Canvas(resizedImage);
            // Every later draw on this canvas goes through the scale, so the full-size source
            // lands at the new size.
            canvas.Matrix = scaleMatrix;

            // Create the paint 
            var paint = new Paint(PaintFlags.FilterBitmap);
            // Antialiasing, dithering and bitmap filtering smooth the result when pixels are
            // merged or stretched.
            paint.AntiAlias = true;
            paint.Dither = true;
            paint.FilterBitmap = true;

            // Draw the bitmap in there
            canvas.DrawBitmap(originalImage, 0, 0, paint);

            // Resize to bytes
            var resizedBytes = resizedImage.ToByteArray(100, true);

            return resizedBytes;
        }

        /// <summary>
        /// The same stretch as ResizeImage, but it takes a bitmap that is already decoded and
        /// encodes the output with an explicit JPEG format, so no alpha channel is kept.
        /// </summary>
        public byte[] ResizeImageBitmap(Bitmap image, float width, float height)
        {
            // Load the bitmap 
            var originalImage = image;

            //Create a new image with the size we want it
            var resizedImage = Bitmap.CreateBitmap((int)width, (int)height, Bitmap.Config.Argb8888);

            // Calculate the ratio we need to resize with
            var ratioX = width / (float)originalImage.Width;
            var ratioY = height / (float)originalImage.Height;

            // Create a transformation that is applied by ratio, from the source image to the destination image
            var scaleMatrix = new Matrix();
            scaleMatrix.SetScale(ratioX, ratioY, 0, 0);

            // Create a canvas to perform the draw operation
            var canvas = new Canvas(resizedImage);
            canvas.Matrix = scaleMatrix;

            // Create the paint 
            var paint = new Paint(PaintFlags.FilterBitmap);
            paint.AntiAlias = true;
            paint.Dither = true;
            paint.FilterBitmap = true;

            // Draw the bitmap in there
            canvas.DrawBitmap(originalImage, 0, 0, paint);

            // Resize to bytes
            var resizedBytes = resizedImage.ToByteArray(Bitmap.CompressFormat.Jpeg, 100, true);

            return resizedBytes;
        }

        /// <summary>
        /// Returns null if the source type has no handler or the load gives no bitmap, since
        /// GetBitmapAsync then gives null.
        /// </summary>
        public async Task<byte[]> GetBytesImageSource(ImageSource image)
        {
            Bitmap bitmap = await GetBitmapAsync(image);
            return bitmap?.ToByteArray(100, false);
        }

        /// <summary>
        /// Only Uri, File and Stream sources get a handler; any other ImageSource type yields null
        /// without loading anything.
        /// </summary>
        private async Task<Bitmap> GetBitmapAsync(ImageSource source)
        {
            IImageSourceHandler handler = null;

            if (source is UriImageSource)
            {
                handler = new ImageLoaderSourceHandler();
            }
            else if (source is FileImageSource)
            {
                handler = new FileImageSourceHandler();
            }
            else if (source is StreamImageSource)
            {
                handler = new StreamImagesourceHandler();
            }

            Bitmap bitmap = null;

            if (handler != null)
            {
                // The handler loads with the current activity as its Android context.
                var returnedBitmap = await handler.LoadImageAsync(source, CrossCurrentActivity.Current.Activity);
                bitmap = returnedBitmap;
            }

            return bitmap;
        }

        /// <summary>
        /// Decodes the bytes, shrinks them by BITMAP_SCALE, then blurs the small copy on
        /// RenderScript into a second bitmap of the same size, which is encoded. Input that cannot
        /// be decoded throws when the width is read.
        /// </summary>
        public byte[] BlurTransform(byte[] imageData)
        {
            var originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
            // Sizes are rounded, not truncated, so a width of 1001 gives 400.4 and then 400.
            double w = Math.Round(originalImage.Width * BITMAP_SCALE);
            double h = Math.Round(originalImage.Height * BITMAP_SCALE);
            // With the filter flag set to false, no bilinear filtering is done while shrinking;
            // the blur covers the resulting roughness.
            Bitmap scaledBitmap = Bitmap.CreateScaledBitmap(originalImage, (int)w, (int)h, false);
            // A separate bitmap receives the blur output, so the input allocation is not
            // overwritten while the intrinsic reads it.
            Bitmap blurredFilter = Bitmap.CreateBitmap(scaledBitmap);

            RenderScript rs = RenderScript.Create(Forms.Context);

            // The U8_4 element matches four 8-bit channels per pixel, the layout of ARGB_8888
            // bitmaps.
            ScriptIntrinsicBlur theIntrinsic = ScriptIntrinsicBlur.Create(rs, Android.Renderscripts.Element.U8_4(rs));

            Allocation tmpIn = Allocation.CreateFromBitmap(rs, scaledBitmap);

            Allocation tmpFiltered = Allocation.CreateFromBitmap(rs, blurredFilter);

            theIntrinsic.SetRadius(BLUR_RADIUS);
            theIntrinsic.SetInput(tmpIn);
            // ForEach writes the blurred pixels into tmpFiltered, which only lives in the
            // RenderScript allocation until it is copied back.
            theIntrinsic.ForEach(tmpFiltered);

            tmpFiltered.CopyTo(blurredFilter);
            var returnBytes = blurredFilter.ToByteArray(100, true);

            return returnBytes;
        }

        /// <summary>
        /// Loads the source twice: as encoded bytes, kept as the fallback result, and as a bitmap
        /// to filter. If the bitmap cannot be loaded, the fallback is returned unchanged; per
        /// GetBytesImageSource that can be null.
        /// </summary>
        public async Task<byte[]> ApplyFilterAsync(FilterType filterType, Xamarin.Forms.ImageSource originalSource)
        {
            var imgBytes = await GetBytesImageSource(originalSource);
            Bitmap originalImage = await GetBitmapAsync(originalSource);
            try
            {
                if (originalImage != null)
                {
                    var originalImageResult = originalImage;

                    // FilterType.None, and any value without a case, leave the original bitmap in
                    // place, so it is only re-encoded.
                    switch (filterType)
                    {
                        case FilterType.None:
                            originalImageResult = originalImage;
                            break;
                        case FilterType.BlackWhite:
                            originalImageResult = ApplyFilter(originalImage, FiltersConstantsAndroid.FilterBW.Luminosity,
                                FiltersConstantsAndroid.FilterBW.Contrast, FiltersConstantsAndroid.FilterBW.Brightness,
                                FiltersConstantsAndroid.FilterBW.Saturation, FiltersConstantsAndroid.FilterBW.Hue);
                            break;
                        case FilterType.Fadded:
                            originalImageResult = ApplyFilter(originalImage, FiltersConstantsAndroid.FilterFadded.Luminosity,
                                FiltersConstantsAndroid.FilterFadded.Contrast, FiltersConstantsAndroid.FilterFadded.Brightness,
                                FiltersConstantsAndroid.FilterFadded.Saturation, FiltersConstantsAndroid.FilterFadded.Hue);
                            break;
                        case FilterType.Sunset:
                            originalImageResult = ApplyFilter(originalImage, FiltersConstantsAndroid.FilterSunset.Luminosity,
                                FiltersConstantsAndroid.FilterSunset.Contrast, FiltersConstantsAndroid.FilterSunset.Brightness,
                                FiltersConstantsAndroid.FilterSunset.Saturation, FiltersConstantsAndroid.FilterSunset.Hue);
                            break;
                        case FilterType.Vintage:
                            originalImageResult = ApplyFilter(originalImage, FiltersConstantsAndroid.FilterVintage.Luminosity,
                                FiltersConstantsAndroid.FilterVintage.Contrast, FiltersConstantsAndroid.FilterVintage.Brightness,
                                FiltersConstantsAndroid.FilterVintage.Saturation, FiltersConstantsAndroid.FilterVintage.Hue);
                            break;
                    }

                    // Re-encoding here runs before the finally block disposes originalImage, which
                    // matters for None, where the result is the original itself.
                    imgBytes = originalImageResult.ToByteArray(100, false);
                }
            }
            finally
            {
                originalImage?.Dispose();
            }

            return imgBytes;
        }

        /// <summary>
        /// Copies the source, then draws the copy onto its own canvas through a paint whose color
        /// matrix comes from ColorFilterGenerator.adjustColor with the five parameters, so the
        /// source bitmap stays unchanged.
        /// </summary>
        private Bitmap ApplyFilter(Bitmap src, float luminosity, float contrast, float brightness, float saturation, float hue)
        {
            Bitmap dest = src.Copy();
            Canvas c = new Canvas(dest);
            Paint p = new Paint();
            ColorMatrixColorFilter colorMatrixFilter = ColorFilterGenerator.adjustColor(luminosity, contrast, brightness, saturation, hue);
            p.SetColorFilter(colorMatrixFilter);
            // Drawing the bitmap onto its own canvas replaces every pixel with its color-filtered
            // value.
            c.DrawBitmap(dest, 0, 0, p);

            return dest;
        }
    }
}
