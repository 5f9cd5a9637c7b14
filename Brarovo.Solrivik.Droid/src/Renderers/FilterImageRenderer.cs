/*
 * Shows a cached image with colour filters applied on Android. On attach it gives the shared
 * FilterImage control a command that runs ApplyFilterAsync for the chosen FilterType, and it also
 * applies the control's current Filter. Each run loads OriginalSource into a bitmap through a
 * Xamarin.Forms handler picked by source type. It redraws that bitmap through a colour filter
 * built from five per-filter constants, puts the result on the native image view, and stores its
 * encoded bytes in FilterSource. isDisposed and currentFilterType stop work after disposal and
 * skip repeated requests for the filter already shown.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using FFImageLoading.Forms.Platform;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Droid.Extensions;
using Xamarin.Forms;

using FFCachedImage = FFImageLoading.Forms.CachedImage;
using FFImage = Brarovo.Solrivik.Comun.Controls.FilterImage;
using FilterConstants = Brarovo.Solrivik.Comun.Utils.FiltersConstantsAndroid;
using FilterHelper = Brarovo.Solrivik.Droid.Helpers.ColorFilterGenerator;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class FilterImageRenderer : CachedImageRenderer
    {
        #region Private Members

        /// <summary>
        /// Set in Dispose. It is checked both before and after the awaited image load, because the
        /// load can finish after the renderer has been disposed.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// Holds the last applied filter. It starts at FilterType's default value, so a first
        /// request for that same value returns without drawing.
        /// </summary>
        private FilterType currentFilterType;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterImageRenderer" /> class.
        /// </summary>
        /// <param name="context">Android context</param>
        public FilterImageRenderer(Context context) : base(context)
        { }

        #endregion

        #region OnElementChanged

        protected override async void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<FFCachedImage> e)
        {
            base.OnElementChanged(e);

            if (e != null && e.NewElement != null)
            {
                // The element is expected to be a FilterImage; the command and the filter source
                // are read from it.
                var filterImage = Element as FFImage;

                // The command can execute only while OriginalSource is set. Its execute delegate
                // starts ApplyFilterAsync and does not wait for it to finish.
                filterImage.SelectFilterCommand = new Command<FilterType>(
                    fType => ApplyFilterAsync(fType).ConfigureAwait(false),
                    b => filterImage.OriginalSource != null);

                // Applies whatever filter the control already carries when it attaches.
                await ApplyFilterAsync(filterImage.Filter);
            }
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            isDisposed = true;
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private async Task ApplyFilterAsync(FilterType filterType)
        {
            // Skips the work after disposal, when the requested filter is already shown, or when
            // there is no native control or element.
            if (isDisposed || currentFilterType == filterType || Control == null || Element == null)
            {
                return;
            }
            var filterImage = Element as FFImage;
            // GetBitmapAsync returns null when the source cannot be loaded. The loaded bitmap is
            // disposed when this block ends.
            using (var origin = await GetBitmapAsync(filterImage.OriginalSource))
            {
                // Checked again because disposal or detaching can happen during the await above.
                if (!isDisposed && origin != null && Control != null && filterImage != null)
                {
                    // For Original, image stays as the loaded bitmap; each other case replaces it
                    // with a filtered bitmap.
                    var image = origin;

                    // Original - Black and White - Sunset - Fadded - Vintage
                    switch (filterType)
                    {
                        case FilterType.Original:
                            // Original also resets the element's Source to the unfiltered source.
                            Element.Source = filterImage.OriginalSource;
                            break;

                        case FilterType.BlackWhite:
                            image = ApplyFilter(
                                origin,
                                FilterConstants.FilterBW.Luminosity,
                                FilterConstants.FilterBW.Contrast,
                                FilterConstants.FilterBW.Brightness,
                                FilterConstants.FilterBW.Saturation,
                                FilterConstants.FilterBW.Hue);
                            break;
                        case FilterType.Fadded:
                            image = ApplyFilter(
                                origin,
                                FilterConstants.FilterFadded.Luminosity,
                                FilterConstants.FilterFadded.Contrast,
                                FilterConstants.FilterFadded.Brightness,
                                FilterConstants.FilterFadded.Saturation,
                                FilterConstants.FilterFadded.Hue);
                            break;
                        case FilterType.Sunset:
                            image = ApplyFilter(
                                origin,
                                FilterConstants.FilterSunset.Luminosity,
                                FilterConstants.FilterSunset.Contrast,
                                FilterConstants.FilterSunset.Brightness,
                                FilterConstants.FilterSunset.Saturation,
                                FilterConstants.FilterSunset.Hue);
                            break;
                        case FilterType.Vintage:
                            image = ApplyFilter(
                                origin,
                                FilterConstants.FilterVintage.Luminosity,
                                FilterConstants.FilterVintage.Contrast,
                                FilterConstants.FilterVintage.Brightness,
                                FilterConstants.FilterVintage.Saturation,
                                FilterConstants.FilterVintage.Hue);
                            break;
                    }

                    // Recorded only after a bitmap has loaded, so a failed load lets the same
                    // filter be requested again.
                    currentFilterType = filterType;
                    Control.SetImageBitmap(image);

                    // The shown bitmap is encoded through the ToByteArray extension and handed to
                    // the shared control as FilterSource.
                    var bytes = image.ToByteArray(100, false);
                    filterImage.FilterSource = bytes;
                }
            }
        }

        /// <summary>
        /// Returns null when no handler matches the source type or when loading throws. Exceptions
        /// are swallowed, so callers only see a null bitmap.
        /// </summary>
        private async Task<Bitmap> GetBitmapAsync(ImageSource source)
        {
            var handler = GetHandler(source);
            Bitmap returnValue = null;

            try
            {
                if (handler != null)
                {
                    returnValue = await handler.LoadImageAsync(
                        source,
                        Context);
                }
            }
            catch (Exception)
            {
                // silently ignore
            }

            return returnValue;
        }

        /// <summary>
        /// Picks a handler for URI, file and stream sources only. Any other source type, including
        /// null, gets no handler.
        /// </summary>
        private static Xamarin.Forms.Platform.Android.IImageSourceHandler GetHandler(ImageSource source)
        {
            Xamarin.Forms.Platform.Android.IImageSourceHandler returnValue = null;

            if (source is UriImageSource)
            {
                returnValue = new Xamarin.Forms.Platform.Android.ImageLoaderSourceHandler();
            }
            else if (source is FileImageSource)
            {
                returnValue = new Xamarin.Forms.Platform.Android.FileImageSourceHandler();
            }
            else if (source is StreamImageSource)
            {
                returnValue = new Xamarin.Forms.Platform.Android.StreamImagesourceHandler();
            }

            return returnValue;
        }

        private Bitmap ApplyFilter(
            Bitmap src,
            float luminosity,
            float contrast,
            float brightness,
            float saturation,
            float hue)
        {
            // The bitmap returned by Copy is both the canvas target and the drawn source: it is
            // painted onto itself through the colour filter and then returned.
            var bmOut = src.Copy();

            var canvas = new Canvas(bmOut);
            var paint = new Paint();
            // ColorFilterGenerator builds the filter from the five adjustment values passed in for
            // the chosen filter.
            var filter = FilterHelper.adjustColor(luminosity, contrast, brightness, saturation, hue);
            paint.SetColorFilter(filter);
            canvas.DrawBitmap(bmOut, 0, 0, paint);

            return bmOut;
        }
        #endregion
    }
}
