/*
 * Shows a muted, looping video inside a Xamarin.Forms MultiVideoPlayer, using ExoPlayer drawn on a
 * TextureView, with a cover view that stays visible until the first frame renders.
 * CreateNativeControl builds the player and views once, and element property changes then drive
 * them. A URL, on the first height change or on a URL change, is turned into a looping media
 * source by LoadVideoUrl, and PrepareVideo hands it to the player and starts playback. The
 * IsStart, IsStop and Dispose properties map to start, pause and release. OnVideoSizeChanged
 * scales the texture so the video fills the view and is cropped, and Dispose releases the native
 * objects and clears their fields.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.Upstream;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.ContentViews;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Droid.Helpers;
using System;
using System.ComponentModel;
using System.Net;
using Uri = Android.Net.Uri;
using View = Android.Views.View;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class MultiVideoPlayerRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<MultiVideoPlayer, View>, Com.Google.Android.Exoplayer2.Video.IVideoListener
    {
        /// <summary>
        /// Created in CreateNativeControl and set to null by Dispose; StartVideo and StopVideo use
        /// it without a null check, so they must only run while the native control exists.
        /// </summary>
        private SimpleExoPlayer player;
        private TextureView textureView;
        private View coverView;
        private DefaultBandwidthMeter defaultBandwidthMeter;
        private AdaptiveTrackSelection.Factory adaptiveTrackSelectionFactory;
        private Com.Google.Android.Exoplayer2.Source.ExtractorMediaSource videoSource;
        private DefaultTrackSelector defaultTrackSelector;
        private Com.Google.Android.Exoplayer2.Source.LoopingMediaSource loopingMediaSource;
        private bool disposingOrDisposed;

        private readonly Logger log = LoggerFactory.GetLogger(typeof(MultiVideoPlayerRenderer));

        /// <summary>
        /// Indica si el video está cargado, si no lo está se carga cuando se inicia el video
        /// </summary>
        private bool isPrepared = false;

        /// <summary>
        /// Indica si el video está en proceso. Si es así evita llamadas erroneas del prepare del video.
        /// </summary>
        private bool IsPreparing = false;

        public MultiVideoPlayerRenderer(Android.Content.Context context) : base(context)
        {

        }

        /// <summary>
        /// Called through the video listener once the first frame is drawn; it hides the cover that
        /// LoadVideoUrlInternal shows again for each new URL.
        /// </summary>
        public void OnRenderedFirstFrame()
        {
            coverView.Visibility = ViewStates.Gone;
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<MultiVideoPlayer> e)
        {
            base.OnElementChanged(e);

            // The element was removed with no replacement, so the player, views and media objects
            // are released.
            if (e.OldElement != null && e.NewElement == null)
            {
                Dispose();
            }

            if (e.NewElement != null)
            {
                // A new element loads its own video on its first height change.
                workaroundHeightCounter = 0;
                // The native control and player are built only once per renderer; a later element
                // reuses them.
                if (Control == null)
                {
                    SetNativeControl(CreateNativeControl());
                }
            }
        }

        protected override View CreateNativeControl()
        {
            defaultBandwidthMeter = new DefaultBandwidthMeter();
            adaptiveTrackSelectionFactory = new AdaptiveTrackSelection.Factory(defaultBandwidthMeter);
            defaultTrackSelector = new DefaultTrackSelector(adaptiveTrackSelectionFactory);

            player = Com.Google.Android.Exoplayer2.ExoPlayerFactory.NewSimpleInstance(Context, defaultTrackSelector);
            // PlayWhenReady true makes playback begin as soon as Prepare has buffered enough data.
            player.PlayWhenReady = true;
            // Registers this renderer for OnRenderedFirstFrame and OnVideoSizeChanged.
            player.AddVideoListener(this);
            player.ShuffleModeEnabled = false;

            // Inflated with attachToRoot false, so the view is returned to SetNativeControl
            // instead of being added here.
            View view = LayoutInflater.From(Context).Inflate(Resource.Layout.ExoPlayerControlView, this, false);
            textureView = view.FindViewById<TextureView>(Resource.Id.texture_view);
            coverView = view.FindViewById<View>(Resource.Id.cover);
            player.SetVideoTextureView(textureView);

            return view;
        }

        /// <summary>
        /// Workaround for renderer updates after layout passes: the video is loaded only on the first height change.
        /// </summary>
        private int workaroundHeightCounter;

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Loading runs only with a non-empty Url; the IsStart, IsStop and Dispose checks below
            // run regardless of the Url.
            if (!Element.Url.IsNullOrEmpty())
            {
                // Post-increment means the test sees 0 only on the first Height change: with
                // counter 0 the video loads and the counter becomes 1, so later Height changes see
                // 1, 2 and so on and skip loading.
                if (e.PropertyName == "Height" && workaroundHeightCounter++ == 0)
                {
                    LoadVideoUrl();
                    PrepareVideo();
                }

                else if (e.PropertyName == MultiVideoPlayer.UrlProperty.PropertyName)
                {
                    LoadVideoUrl();
                    PrepareVideo();
                }
            }

            if (e.PropertyName == MultiVideoPlayer.IsStartProperty.PropertyName)
            {
                StartVideo();
            }
            else if (e.PropertyName == MultiVideoPlayer.IsStopProperty.PropertyName)
            {
                StopVideo();
            }
            else if (e.PropertyName == MultiVideoPlayer.DisposeProperty.PropertyName)
            {
                Dispose();
            }
        }

        /// <summary>
        /// Loads the source again, prepares the player, marks it prepared and then calls
        /// StartVideo, which sees isPrepared true and only sets the volume and PlayWhenReady.
        /// </summary>
        private void PrepareVideo()
        {
            IsPreparing = true;
            LoadVideoUrl();
            // Both flags reset the player's position and state, so a new URL always starts from
            // its beginning.
            player.Prepare(loopingMediaSource, true, true);
            isPrepared = true;
            IsPreparing = false;

            StartVideo();
        }

        private void StartVideo()
        {
            // Prepares lazily when a start is requested before the current source is prepared,
            // e.g. after LoadVideoUrlInternal has set isPrepared back to false.
            if (!isPrepared && !IsPreparing)
            {
                PrepareVideo();
            }

            // Playback is always muted, whatever the element's settings.
            player.Volume = 0;
            player.PlayWhenReady = true;
        }

        private void StopVideo()
        {
            // Only pauses; the source and position are kept, so StartVideo resumes from the same
            // place.
            player.PlayWhenReady = false;
        }

        /// <summary>
        /// Exceptions from parsing the URL or building the source are logged and swallowed, so
        /// PrepareVideo continues with whichever loopingMediaSource was last built.
        /// </summary>
        private void LoadVideoUrl()
        {
            try
            {
                LoadVideoUrlInternal();
            }
            catch (Exception ex)
            {
                this.log.WriteLine(ex);
            }
        }

        private void LoadVideoUrlInternal()
        {
            if (string.IsNullOrEmpty(Element.Url))
            {
                return;
            }

            // Stops current playback and shows the cover until the new video renders its first
            // frame.
            player?.Stop();
            coverView.Visibility = ViewStates.Visible;

            using (var videoUri = Uri.Parse(Element.Url))
            {
                LoadVideoSource(videoUri);
            }

            // A LoopingMediaSource given only a source repeats it indefinitely; resetting
            // isPrepared makes the next StartVideo prepare this new source.
            loopingMediaSource = new Com.Google.Android.Exoplayer2.Source.LoopingMediaSource(videoSource);
            isPrepared = false;
        }

        private void LoadVideoSource(Uri videoUri)
        {
            // Relative URIs are read through DefaultDataSourceFactory with no auth headers and no
            // cache; absolute URIs go over HTTP with credentials and through the shared cache.
            if (videoUri.IsRelative)
            {
                using (var dataSourceFactory = new DefaultDataSourceFactory(Context, RouterUtils.GetUserAgent()))
                using (var handler = new Handler())
                {
                    videoSource = new Com.Google.Android.Exoplayer2.Source.ExtractorMediaSource(videoUri, dataSourceFactory, new Com.Google.Android.Exoplayer2.Extractor.DefaultExtractorsFactory(), handler, null);
                }
            }
            else
            {
                using (var originDataSourceFactory = new DefaultHttpDataSourceFactory(RouterUtils.GetUserAgent()))
                {
                    // The Authorization header carries the bearer value when Globals.IsOpenAMoAuth
                    // is set and the basic value otherwise; either value may be null.
                    if (Globals.IsOpenAMoAuth)
                    {
                        originDataSourceFactory.DefaultRequestProperties.Set(HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBearerHeaderValue?.ToString());
                    }
                    else
                    {
                        originDataSourceFactory.DefaultRequestProperties.Set(HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBasicHeaderValue?.ToString());
                    }
                    // GraphQL URLs also get the current site header and the app locale as
                    // Accept-Language.
                    if (RouterUtils.IsGraphQLUrl(Element.Url))
                    {
                        originDataSourceFactory.DefaultRequestProperties.Set(SiteHeadersGlobals.Name, SiteHeadersGlobals.CurrentSiteValue);
                        originDataSourceFactory.DefaultRequestProperties.Set("Accept-Language", LocalizeService.GetLocale());
                    }

                    // Wraps the HTTP factory with SimpleCacheHelper.Cache, so loads of the same
                    // URL go through the shared cache.
                    using (var cacheDataSourceFactory = new Com.Google.Android.Exoplayer2.Upstream.Cache.CacheDataSourceFactory(SimpleCacheHelper.Cache, originDataSourceFactory, 2))
                    using (var handler = new Handler())
                    {
                        videoSource = new Com.Google.Android.Exoplayer2.Source.ExtractorMediaSource(videoUri, cacheDataSourceFactory, new Com.Google.Android.Exoplayer2.Extractor.DefaultExtractorsFactory(), handler, null);
                    }
                }
            }
        }

        /// <summary>
        /// Center-crops the video by scaling the TextureView content so the video covers the whole
        /// view and keeps its aspect ratio. Example: a 1280x720 video in a 1000x1000 view gives
        /// proportions 0.5625 and 1, so the else branch sets newWidth 1777, newHeight 1000 and
        /// pivot X (640*1000)/1280 = 500, which scales X by 1.777 around the horizontal center.
        /// </summary>
        public void OnVideoSizeChanged(int width, int height, int p2, float p3)
        {
            Android.Graphics.Matrix matrix = new Android.Graphics.Matrix();

            int vw = textureView.Width;
            int vh = textureView.Height;

            float videoProportion = (float)height / (float)width;
            float screenProportion = (float)textureView.Height / (float)textureView.Width;
            int newWidth, newHeight;
            float pivotPointX = 0, pivotPointY = 0;
            // A video taller than the view keeps the view width and extends the height; e.g. a
            // 720x1280 video in a 1000x1000 view gives newHeight 1777 and pivot Y 500.
            if (videoProportion > screenProportion)
            {
                newWidth = vw;
                newHeight= (int)(vw * videoProportion);
                pivotPointY =  (float)(height / 2 * textureView.Height) / height;
            }
            else
            {
                newWidth = (int)(vh / videoProportion);
                newHeight = vh;
                pivotPointX = (float)(width / 2 * textureView.Width) / width;
            }
            matrix.SetScale((float)newWidth / (float)vw, (float)newHeight / (float)vh, pivotPointX, pivotPointY);
            textureView.SetTransform(matrix);
        }

        /// <summary>
        /// Each field is null-checked before release and set to null afterwards, so a second call
        /// skips what is already released.
        /// </summary>
        public void Dispose()
        {
            disposingOrDisposed = true;

            if (player != null)
            {
                StopVideo();
            }
            player?.Release();
            player?.Dispose();
            textureView?.Dispose();
            coverView?.Dispose();
            defaultBandwidthMeter?.Dispose();
            adaptiveTrackSelectionFactory?.Dispose();
            videoSource?.Dispose();
            defaultTrackSelector?.Dispose();
            loopingMediaSource?.Dispose();

            player = null;
            coverView = null;
            textureView = null;
            videoSource = null;
            loopingMediaSource = null;
            defaultBandwidthMeter = null;
            adaptiveTrackSelectionFactory = null;
            defaultTrackSelector = null;

            base.Dispose();
        }
    }
}
