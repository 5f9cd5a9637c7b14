/*
 * Plays a VideoPlayer element's Url with ExoPlayer on a TextureView, with optional WebVTT
 * subtitles, and keeps a cover view over it until the first frame renders. Control arrives through
 * OnElementPropertyChanged. Setting Url builds the media sources: relative Urls use the default
 * data source, and other Urls use an HTTP source with auth headers behind a shared cache. The
 * start, stop, toggle, loop, mute and last-frame properties then drive the player, which is
 * prepared lazily on the first start. Playback positions per Url and the all-muted flag are
 * static, so they are shared by every instance. OnVideoSizeChanged rescales the texture with a
 * matrix chosen from the element's layout flags.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.ContentViews;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Droid.Helpers;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Drm;
using Com.Google.Android.Exoplayer2.Extractor;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Text;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.UI;
using Com.Google.Android.Exoplayer2.Upstream;
using Com.Google.Android.Exoplayer2.Upstream.Cache;
using Com.Google.Android.Exoplayer2.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Debug = System.Diagnostics.Debug;
using Uri = Android.Net.Uri;

[assembly: ExportRenderer(typeof(VideoPlayer), typeof(VideoPlayerRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class VideoPlayerRenderer : ViewRenderer<VideoPlayer, Android.Views.View>, Com.Google.Android.Exoplayer2.Video.IVideoListener
    {
        /// <summary>
        /// Created once per renderer in CreateNativeControl and nulled in Dispose; most methods
        /// below assume it exists.
        /// </summary>
        private SimpleExoPlayer player;
        private TextureView textureView;
        private SubtitleView subtitleView;
        /// <summary>
        /// Shown whenever a new Url loads and hidden by OnRenderedFirstFrame, so the user never
        /// sees an empty texture.
        /// </summary>
        private Android.Views.View coverView;
        private Com.Google.Android.Exoplayer2.Upstream.DefaultBandwidthMeter defaultBandwidthMeter;
        private Com.Google.Android.Exoplayer2.Trackselection.AdaptiveTrackSelection.Factory adaptiveTrackSelectionFactory;
        private DefaultTrackSelector defaultTrackSelector;
        private ExtractorMediaSource videoSource;
        private SingleSampleMediaSource subtitlesSource;
        private MergingMediaSource videoWithSubtitlesSource;
        private LoopingMediaSource loopingMediaSource;
        /// <summary>
        /// True only after PrepareVideo has handed a source to the player. It is reset when the
        /// element leaves and on every Url load, which forces the next start to prepare again.
        /// </summary>
        private bool isPrepared;
        /// <summary>
        /// Set while PrepareVideo runs so StartVideo does not begin another preparation in the
        /// middle of one.
        /// </summary>
        private bool IsPreparing;
        /// <summary>
        /// Null means this instance follows the shared AllMuted flag; a value overrides it.
        /// </summary>
        private bool? isMuted;
        private bool isPlaying;
        private bool looping;

        private VideoPlayer VideoPlayer => Element;
        private readonly Logger log = LoggerFactory.GetLogger(typeof(VideoPlayerRenderer));
        /// <summary>
        /// Static and initially true, so every player starts silent until some element sets
        /// IsAllMuted or its own IsMuted.
        /// </summary>
        private static bool AllMuted { get; set; } = true;

        [Obsolete]
        public VideoPlayerRenderer(IntPtr handle, Android.Runtime.JniHandleOwnership transer)
        {
        }
        public VideoPlayerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<VideoPlayer> e)
        {
            base.OnElementChanged(e);

            // A leaving element stops playback and clears both flags, so the next element starts
            // unprepared.
            if (e.OldElement != null)
            {
                player?.Stop();
                isPrepared = false;
                isPlaying = false;
            }

            if (e.NewElement != null)
            {
                // The native view and its player are built once and kept when the renderer is
                // reused for another element.
                if (Control == null)
                {
                    SetNativeControl(CreateNativeControl());
                }
            }
        }
        protected override Android.Views.View CreateNativeControl()
        {
            // Bandwidth meter, adaptive factory and track selector form one chain; the selector is
            // passed to the player and all three are disposed together.
            defaultBandwidthMeter = new Com.Google.Android.Exoplayer2.Upstream.DefaultBandwidthMeter();
            adaptiveTrackSelectionFactory = new Com.Google.Android.Exoplayer2.Trackselection.AdaptiveTrackSelection.Factory(defaultBandwidthMeter);
            defaultTrackSelector = new DefaultTrackSelector(adaptiveTrackSelectionFactory);

            player = ExoPlayerFactory.NewSimpleInstance(Context, defaultTrackSelector);
            // PlayWhenReady starts true so a preloaded video begins as soon as it is buffered.
            player.PlayWhenReady = true;
            player.AddVideoListener(this);
            player.ShuffleModeEnabled = false;

            // Inflated without attaching; SetNativeControl adds the returned view as the control.
            var videoPlayer = LayoutInflater.From(Context).Inflate(Resource.Layout.ExoPlayer2DView, this, false);

            textureView = videoPlayer.FindViewById<TextureView>(Resource.Id.textureView);
            subtitleView = videoPlayer.FindViewById<SubtitleView>(Resource.Id.subtitleView);
            coverView = videoPlayer.FindViewById<Android.Views.View>(Resource.Id.covLayout);
            // Applies the device's captioning style and text size preferences to the subtitles.
            subtitleView.SetUserDefaultStyle();
            subtitleView.SetUserDefaultTextSize();

            player.SetVideoTextureView(textureView);
            player.AddTextOutput(subtitleView);

            return videoPlayer;
        }
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Url changes act only for a non-empty Url and an existing player. UrlLoaded is still
            // called when loading failed, because LoadVideoUrl swallows the exception.
            if (e.PropertyName == VideoPlayer.UrlProperty.PropertyName && !Element.Url.IsNullOrEmpty())
            {
                if (player != null)
                {
                    LoadVideoUrl();
                    Element.UrlLoaded();
                }
            }
            else if (e.PropertyName == VideoPlayer.IsStartProperty.PropertyName)
            {
                StartVideo();
            }
            else if (e.PropertyName == VideoPlayer.IsStopProperty.PropertyName)
            {
                StopVideo();
            }
            else if (e.PropertyName == VideoPlayer.IsStartStopProperty.PropertyName)
            {
                StartStopVideo();
            }
            else if (e.PropertyName == VideoPlayer.LoopingProperty.PropertyName)
            {
                SetLoopingProperty();
            }
            else if (e.PropertyName == VideoPlayer.DisposeProperty.PropertyName)
            {
                // Setting the dispose flag only stops playback; native resources are released in
                // Dispose.
                StopVideo();
            }
            else if (e.PropertyName == VideoPlayer.IsMutedProperty.PropertyName)
            {
                SetMuteState(VideoPlayer.IsMuted);
            }
            else if (e.PropertyName == VideoPlayer.IsAllMutedProperty.PropertyName)
            {
                SetMuteAll(VideoPlayer.IsAllMuted);
            }
            else if (e.PropertyName == VideoPlayer.SetLastFrameImageSourceProperty.PropertyName)
            {
                SetLastFrameImageSource();
            }
        }

        private void SetLoopingProperty()
        {
            if (player != null)
            {
                looping = Element.Looping;
            }
        }
        /// <summary>
        /// A bad Url or source error is logged and swallowed, leaving the previously built sources
        /// in place.
        /// </summary>
        private void LoadVideoUrl()
        {
            try
            {
                LoadVideoUrlInternal();
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
        private void LoadVideoUrlInternal()
        {
            if (string.IsNullOrEmpty(Element.Url))
            {
                return;
            }

            // Playback of the old source stops before the source fields are replaced.
            player?.Stop();

            // The cover returns for each new Url until its first frame renders.
            coverView.Visibility = ViewStates.Visible;

            using (var videoUri = Uri.Parse(Element.Url))
            {
                LoadVideoSource(videoUri);
            }

            if (!string.IsNullOrEmpty(Element.SubtitlesUrl))
            {
                using (var subtitlesUri = Uri.Parse(Element.SubtitlesUrl))
                {
                    LoadSubtitlesSource(subtitlesUri);
                }
            }
            else
            {
                // Clearing both fields stops an earlier Url's subtitles from being merged with
                // this video.
                subtitlesSource = null;
                videoWithSubtitlesSource = null;
            }

            if (videoSource != null && subtitlesSource != null)
            {
                videoWithSubtitlesSource = new MergingMediaSource(videoSource, subtitlesSource);
            }

            // The looping source wraps the merged source when subtitles exist and the plain video
            // otherwise. Its non-null value is what PrepareVideo checks.
            loopingMediaSource = videoWithSubtitlesSource != null ? new LoopingMediaSource(videoWithSubtitlesSource) : new LoopingMediaSource(videoSource);
            // Even a preload below leaves this false, so the next StartVideo reloads and prepares
            // from position 0.
            isPrepared = false;

            if (Element.PreloadVideo)
            {
                // Preloading is skipped when the player is already in the Ready state.
                if (player.PlaybackState != IExoPlayerConstants.StateReady)
                {
                    player.PlayWhenReady = true;
                    player.SeekTo(0);

                    if (videoWithSubtitlesSource != null)
                    {
                        player.Prepare(videoWithSubtitlesSource, true, true);
                    }
                    else
                    {
                        player.Prepare(videoSource, true, true);
                    }
                }
            }

            SetMuteState();
        }
        private void LoadVideoSource(Uri videoUri)
        {
            // A relative Uri is read through DefaultDataSourceFactory. Any other Uri goes over
            // HTTP through the cache.
            if (videoUri.IsRelative)
            {
                // Se inicializa la data source si es asset
                using (var dataSourceFactory = new DefaultDataSourceFactory(Context, RouterUtils.GetUserAgent()))
                using (var mainHandler = new Handler())
                {
                    videoSource = new ExtractorMediaSource(
                        videoUri,
                        dataSourceFactory,
                        new DefaultExtractorsFactory(), //extractorsFactory
                        mainHandler,
                        null
                    );
                } 
            }
            else
            {
                // Se inicializa la data source si es internet
                using (var dataSourceFactory = new DefaultHttpDataSourceFactory(RouterUtils.GetUserAgent()))
                {

                    // The Authorization header uses the bearer value when Globals.IsOpenAMoAuth is
                    // set and the basic value otherwise.
                    if (Globals.IsOpenAMoAuth)
                    {
                        dataSourceFactory.DefaultRequestProperties.Set(HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBearerHeaderValue?.ToString());
                    }
                    else
                    {
                        dataSourceFactory.DefaultRequestProperties.Set(HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBasicHeaderValue?.ToString());
                    }
                    // GraphQL Urls also carry the current site header and the app locale as
                    // Accept-Language.
                    if (RouterUtils.IsGraphQLUrl(Element.Url))
                    {
                        dataSourceFactory.DefaultRequestProperties.Set(SiteHeadersGlobals.Name, SiteHeadersGlobals.CurrentSiteValue);
                        dataSourceFactory.DefaultRequestProperties.Set("Accept-Language", LocalizeService.GetLocale());
                    }
                    // FlagIgnoreCacheOnError makes reads bypass the shared cache after a cache
                    // error instead of failing playback.
                    using (var mediaFactory = new CacheDataSourceFactory(SimpleCacheHelper.Cache, dataSourceFactory, CacheDataSource.FlagIgnoreCacheOnError))
                    using (var mainHandler = new Handler())
                    {
                        videoSource = new ExtractorMediaSource(
                            videoUri,
                            mediaFactory,
                            new DefaultExtractorsFactory(), //extractorsFactory,
                            mainHandler,
                            null
                        );
                    }

                }

            }
        }
        private void LoadSubtitlesSource(Uri subtitlesUri)
        {
            // Subtitles follow the same relative-or-HTTP split and headers as the video.
            if (subtitlesUri.IsRelative)
            {
                // Se inicializa la data source si es asset
                using (var dataSourceFactory = new DefaultDataSourceFactory(Context, RouterUtils.GetUserAgent()))
                using (var textFormat = Com.Google.Android.Exoplayer2.Format.CreateTextSampleFormat(null, MimeTypes.TextVtt, C.SelectionFlagDefault, null))
                {
                    subtitlesSource = new SingleSampleMediaSource(
                        subtitlesUri,
                        dataSourceFactory,
                        textFormat,
                        C.TimeUnset
                    );
                }
            }
            else
            {
                using (var dataSourceFactory = new DefaultHttpDataSourceFactory(RouterUtils.GetUserAgent()))
                {
                    if (Globals.IsOpenAMoAuth)
                    {
                        dataSourceFactory.DefaultRequestProperties.Set(HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBearerHeaderValue?.ToString());
                    }
                    else
                    {
                        dataSourceFactory.DefaultRequestProperties.Set(HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBasicHeaderValue?.ToString());
                    }
                    if (RouterUtils.IsGraphQLUrl(Element.SubtitlesUrl))
                    {
                        dataSourceFactory.DefaultRequestProperties.Set(SiteHeadersGlobals.Name, SiteHeadersGlobals.CurrentSiteValue);
                        dataSourceFactory.DefaultRequestProperties.Set("Accept-Language", LocalizeService.GetLocale());
                    }
                    using (var mediaFactory = new CacheDataSourceFactory(SimpleCacheHelper.Cache, dataSourceFactory, CacheDataSource.FlagIgnoreCacheOnError))
                    using (var textFormat = Com.Google.Android.Exoplayer2.Format.CreateTextSampleFormat(null, MimeTypes.TextVtt, C.SelectionFlagDefault, null))
                    {
                        subtitlesSource = new SingleSampleMediaSource(
                            subtitlesUri,
                            mediaFactory,
                            textFormat,
                            C.TimeUnset
                        );
                    }
                }
            }
        }
        /// <summary>
        /// Reloads the sources from the current Url, then prepares the looping source, or the plain
        /// source when Looping is off. Any preload
        /// prepared earlier is replaced and playback restarts from 0.
        /// </summary>
        private void PrepareVideo()
        {
            IsPreparing = true;

            LoadVideoUrl();

            // A null looping source means LoadVideoUrl built nothing (empty Url or an exception),
            // so preparation is abandoned and isPrepared stays false.
            if (loopingMediaSource == null)
            {
                IsPreparing = false;
                return;
            }

            // With Looping on, the looping wrapper is prepared; otherwise the merged source, or
            // the bare video when there are no subtitles.
            IMediaSource source = Element.Looping ? (IMediaSource)loopingMediaSource : (videoWithSubtitlesSource != null ? (IMediaSource)videoWithSubtitlesSource : videoSource);
            player.Prepare(source, resetPosition: true, resetState: true);
            isPrepared = true;

            IsPreparing = false;

            // StartVideo now sees isPrepared true and goes straight to playback, so there is no
            // recursion.
            StartVideo();
        }
        private void StartVideo()
        {
            // A start before any preparation prepares on demand; if that still leaves nothing
            // prepared, no playback is attempted.
            if (!isPrepared && !IsPreparing)
            {
                PrepareVideo();
                if (!isPrepared)
                {
                    return;
                }
            }

            // A stored position is restored only at position 0, that is, right after preparing. A
            // video paused mid-way resumes from where the player already is. For example, stopping
            // at 42000 ms and preparing again seeks back to 42000.
            if (Timestamps.ContainsKey(Element.Url) && player.CurrentPosition == 0)
            {
                player.SeekTo(Timestamps[Element.Url]);
            }

            player.PlayWhenReady = true;
            isPlaying = true;
            Element.VideoIsPlaying();

            // Volume is reapplied on each start, so a mute change made while stopped takes effect
            // here.
            SetMuteState();
        }
        private void StopVideo()
        {
            player.PlayWhenReady = false;
            Element.VideoIsStopped();

            isPlaying = false;

            if (Element == null || string.IsNullOrEmpty(Element.Url) || Timestamps == null)
            {
                return;
            }

            // The position is stored per Url, and a later stop overwrites it.
            if (Timestamps.ContainsKey(Element.Url))
            {
                Timestamps[Element.Url] = player.CurrentPosition;
            }
            else
            {
                Timestamps.Add(Element.Url, player.CurrentPosition);
            }
        }
        private void SetLastFrameImageSource()
        {
            try
            {
                // Encodes the current texture frame as lossless PNG; the quality argument does not
                // affect PNG.
                var stream = new System.IO.MemoryStream();
                textureView.Bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
                // Rewinding lets the ImageSource read from the start; the lambda hands out this
                // same stream each time.
                stream.Position = 0;

                VideoPlayer.LastFrameImageSource = ImageSource.FromStream(() => stream);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Shared by every renderer for the life of the process and keyed by Url, so two players
        /// with the same Url share one resume position.
        /// </summary>
        private static Dictionary<string, long> Timestamps = new Dictionary<string, long>();
        private void SetMuteState()
        {
            if (player == null)
            {
                return;
            }

            else if (isMuted.HasValue)
            {
                // The instance's own setting wins; with none set, the shared AllMuted flag
                // decides.
                player.Volume = isMuted.Value ? 0 : 100;
            }
            else
            {
                player.Volume = AllMuted ? 0 : 100;
            }
        }
        private void SetMuteState(bool mute)
        {
            isMuted = mute;

            SetMuteState();
        }
        private void SetMuteAll(bool VideoPlayerMuted)
        {
            // The static flag changes for everyone, but only this renderer reapplies its volume
            // now; others pick it up on their next SetMuteState.
            AllMuted = VideoPlayerMuted;

            SetMuteState();
        }
        private void StartStopVideo()
        {
            if (isPlaying)
            {
                StopVideo();
            }
            else
            {
                StartVideo();
            }
        }
        #region  eventos 
        public void OnRenderedFirstFrame()
        {
            // Signals the element that playback has really begun and removes the cover.
            Element?.VideoHasBeenInitied();
            coverView.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// Builds a scale matrix from the video's pixel size and the element's flags. A matrix left
        /// untouched stays identity, which clears any earlier transform when applied.
        /// </summary>
        public void OnVideoSizeChanged(int width, int height, int p2, float p3)
        {
            if (Element == null || textureView == null)
            {
                return;
            }
            var matrix = new Matrix();

            if (Element.IsSectionSingleInstant || Element.IsSectionMultipleInstants)
            {

                // Example: a 1920x1080 video in a 1080x600 view gives aspectRatio 0.5625, newWidth
                // 1066 and newHeight 600. That scales x by about 0.987 and y by 1.
                int viewWidth = textureView.Width;
                int viewHeight = textureView.Height;
                float aspectRatio = (float)height / width;

                int newWidth = (int)(viewHeight / aspectRatio);
                int newHeight = viewHeight;



                // For even sizes these pivots work out to about half of Globals.ScreenWidthPx,
                // whatever the video size.
                float pivotPointX = (width / 2 * Globals.ScreenWidthPx) / (float)width;
                float pivotPointY = (height / 2 * Globals.ScreenWidthPx) / height;

                // A square video compares against a square view, using the shorter view side for
                // both scale divisors.
                if (width == height)
                {
                    if (viewWidth > viewHeight)
                    {
                        viewWidth = viewHeight;
                    }
                    else
                    {
                        viewHeight = viewWidth;
                    }
                    matrix.SetScale((float)newWidth / viewWidth, (float)newHeight / viewHeight, Element.CenterVideo ? pivotPointX : 0, 0);
                }
                else
                {
                    // A portrait video is fitted to the view width instead. For 1080x1920 in
                    // 540x960, the factor is 0.5 and newHeight is 960.
                    if(width < height)
                    {
                        aspectRatio = (float)viewWidth / width;

                        newWidth = viewWidth;
                        newHeight = (int)(height * aspectRatio);
                    }

                    // With CenterVideo set, the pivot is pulled in by 16% for a single instant and
                    // by 32% for multiple instants.
                    if (Element.IsSectionSingleInstant)
                    {
                        matrix.SetScale((float)newWidth / viewWidth, (float)newHeight / viewHeight, Element.CenterVideo ? pivotPointX - pivotPointX * 0.16f : 0, Element.CenterVideo ? pivotPointY - pivotPointY * 0.16f : 0);
                    }
                    else
                    {
                        matrix.SetScale((float)newWidth / viewWidth, (float)newHeight / viewHeight, Element.CenterVideo ? pivotPointX - pivotPointX * 0.32f : 0, Element.CenterVideo ? pivotPointY - pivotPointY * 0.32f : 0);
                    }
                }
            }
            else
            {
                if (Element.WidthVideo > 0 && Element.HeightVideo > 0)
                {
                    // When the element gives both dimensions, orientation is taken from them
                    // rather than from the device.
                    Element.LastOrientation = Element.WidthVideo > Element.HeightVideo ? DeviceRealOrientation.Landscape : DeviceRealOrientation.Portrait;

                }

                if (Element.LastOrientation == DeviceRealOrientation.Portrait || Element.LastOrientation == DeviceRealOrientation.LandscapeRight || Element.IsInGallery)
                {
                    if (Element.IsVideoLibrary)
                    {
                        int viewWidth = textureView.Width;
                        int viewHeight = textureView.Height;
                        float aspectRatio = (float)height / width;
                        int newWidth, newHeight;

                        // Fit-inside scaling: for a 1920x1080 video in a 1080x1920 view,
                        // 1080x0.5625 gives 607, which is less than 1920. The width is kept and y
                        // scales by about 0.316.
                        if (viewHeight > (int)(viewWidth * aspectRatio))
                        {
                            // limited by narrow width; restrict its height
                            newWidth = viewWidth;
                            newHeight = (int)(viewWidth * aspectRatio);
                        }
                        else
                        {
                            // limited by short height; restrict its width
                            newWidth = (int)(viewHeight / aspectRatio);
                            newHeight = viewHeight;
                        }


                        float pivotPointX = (width / 2 * Globals.ScreenWidthPx) / (float)width;



                        matrix.SetScale((float)newWidth / viewWidth, (float)newHeight / viewHeight, Element.CenterVideo ? pivotPointX : 0, 0);
                    }
                    else
                    {
                        // Otherwise y is stretched by the long-to-short ratio, for example
                        // 1920/1080, about 1.78.
                        float max = Math.Max(height, width);
                        float min = Math.Min(height, width);
                        float ratio = max / min;
                        matrix.SetScale(1, ratio);
                    }
                }
                else if (Element.NeedTransform)
                {
                    // Here y is squeezed by the short-to-long ratio instead, for example 1080/1920
                    // = 0.5625, pivoting near half the screen width when centred.
                    float max = Math.Max(height, width);
                    float min = Math.Min(height, width);
                    float ratio1 = min / max;
                    float pivotPointX = (min / 2f * Globals.ScreenWidthPx) / min;

                    matrix.SetScale(1, ratio1, 0, Element.CenterVideo ? pivotPointX : 0);

                }

                if (Element.HorizontallyFlipped)
                {
                    // Mirroring is applied through the view's ScaleX, separately from the matrix.
                    textureView.ScaleX = -1;
                }
            }

            textureView.SetTransform(matrix);
        }
        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (player != null)
                {
                    // ObjectDisposedException means the player was already gone; the field is
                    // nulled either way.
                    try
                    {
                        player.Stop();
                        player.Release();
                        player.Dispose();
                        player = null;
                    }
                    catch (ObjectDisposedException)
                    {
                        player = null;
                    }
                }

                textureView?.Dispose();
                subtitleView?.Dispose();
                videoSource?.Dispose();
                subtitlesSource?.Dispose();
                videoWithSubtitlesSource?.Dispose();
                loopingMediaSource?.Dispose();
                defaultBandwidthMeter?.Dispose();
                adaptiveTrackSelectionFactory?.Dispose();
                defaultTrackSelector?.Dispose();
            }

            // References are cleared whether or not managed disposal ran, so later calls see null.
            textureView = null;
            subtitleView = null;
            videoSource = null;
            subtitlesSource = null;
            videoWithSubtitlesSource = null;
            loopingMediaSource = null;
            defaultBandwidthMeter = null;
            adaptiveTrackSelectionFactory = null;
            defaultTrackSelector = null;

            // The element is told playback stopped so its state matches the released player.
            if (Element != null)
            {
                Element.VideoIsStopped();
            }

            base.Dispose(disposing);
        }

        public void OnSurfaceSizeChanged(int width, int height)
        {

        }
    }
}
