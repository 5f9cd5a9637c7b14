/*
 * Plays a video for a VideoPlayerView element in an ExoPlayer view, optionally with WebVTT
 * subtitles that a caption icon switches on and off. CreateNativeControl builds the track
 * selector, the player and the inflated layout once. After that, a replacement element or a change
 * of Url calls LoadVideoUrl, which builds media sources from Url and SubtitlesUrl, merges them
 * when both exist and prepares the player from position 0. Absolute URLs are read through the
 * shared SimpleCacheHelper cache with authorization and site headers, and the URI strings are
 * remembered so that Dispose can evict their cached spans after releasing the player and its
 * native objects.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Extractor;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.Upstream;
using Com.Google.Android.Exoplayer2.Upstream.Cache;
using Com.Google.Android.Exoplayer2.UI;
using Com.Google.Android.Exoplayer2.Util;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ColorExtensions = Xamarin.Forms.Platform.Android.ColorExtensions;
using Uri = Android.Net.Uri;

namespace Brarovo.Solrivik.Droid.Renderers {
    /// <summary>
    /// Video renderer.
    /// </summary>
    public class VideoRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<VideoPlayerView, global::Android.Views.View> {
        /// <summary>
        /// The player.
        /// </summary>
        private Com.Google.Android.Exoplayer2.SimpleExoPlayer player;

        /// <summary>
        /// The player view.
        /// </summary>
        private Com.Google.Android.Exoplayer2.UI.PlayerView playerView;

        /// <summary>
        /// The listener.
        /// </summary>
        private OnVideoTouchListener listener;

        /// <summary>
        /// The video source.
        /// </summary>
        private Com.Google.Android.Exoplayer2.Source.ExtractorMediaSource videoSource;

        /// <summary>
        /// The subtitles source.
        /// </summary>
        private Com.Google.Android.Exoplayer2.Source.SingleSampleMediaSource subtitlesSource;

        /// <summary>
        /// The video with subtitles source.
        /// </summary>
        private Com.Google.Android.Exoplayer2.Source.MergingMediaSource videoWithSubtitlesSource;

        /// <summary>
        /// The default bandwidth meter.
        /// </summary>
        private DefaultBandwidthMeter defaultBandwidthMeter;

        /// <summary>
        /// The adaptive track selection factory.
        /// </summary>
        private AdaptiveTrackSelection.Factory adaptiveTrackSelectionFactory;

        /// <summary>
        /// The default track selector.
        /// </summary>
        private DefaultTrackSelector defaultTrackSelector;

        /// <summary>
        /// The closed captions image view.
        /// </summary>
        private ImageView closedCaptionsImageView;

        /// <summary>
        /// The cache video key.
        /// </summary>
        private string cacheVideoKey;

        /// <summary>
        /// The cache subtitle key.
        /// </summary>
        private string cacheSubtitleKey;

        /// <summary>
        /// The log.
        /// </summary>
        private readonly Logger log = LoggerFactory.GetLogger(typeof (VideoPlayerRenderer));
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoRenderer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public VideoRenderer(Context context) : base(context) {
        }

        /// <Docs>To be added.</Docs>
        /// <para tool="javadoc-to-mdoc">Method called when the Element
        ///  has been set.</para>
        /// <argument name="e">To be added.</argument>
        /// <summary>
        /// Ons the element changed.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override  void OnElementChanged(ElementChangedEventArgs<VideoPlayerView> e) {
            // When the old element is detached without a new one the whole renderer is disposed. That releases the
            // player and evicts the cached media of the last absolute video and subtitle URLs.
            base.OnElementChanged(e);

            // Detaching with no replacement disposes the whole renderer. Dispose nulls player, so
            // later Url changes skip reloading because of the player null check.
            if (e.OldElement != null && e.NewElement == null) {
                Dispose();
            }

            // On the first element only the native control is built and no media is loaded on this
            // path. A later element reuses the existing player and just reloads media from its own
            // Url.
            if (e.NewElement != null) {
                if (Control == null) {
                    SetNativeControl(CreateNativeControl());
                }
                else if (player != null) {
                    LoadVideoUrl();
                }
            }
        }

        /// <Docs>To be added.</Docs>
        /// <para tool="javadoc-to-mdoc">The returned native control</para>
        /// <summary>
        /// Creates the native control.
        /// </summary>
        /// <returns>The native control.</returns>
        protected override global::Android.Views.View CreateNativeControl() {
            // The bandwidth meter feeds the adaptive factory, which feeds the track selector. All
            // three are kept in fields so that Dispose can release them.
            defaultBandwidthMeter = new DefaultBandwidthMeter();
            adaptiveTrackSelectionFactory = new AdaptiveTrackSelection.Factory(defaultBandwidthMeter);
            defaultTrackSelector = new DefaultTrackSelector(adaptiveTrackSelectionFactory);

            // The cast requires the renderer's Context to be an Activity; any other Context throws
            // InvalidCastException here.
            var view = ((Activity) Context).LayoutInflater
                .Inflate(Resource.Layout.cell_responsive_video_view, this, false);
            playerView = view.FindViewById<PlayerView>(Resource.Id.exoplayer);

            // The player is created with the adaptive selector built above. The touch listener
            // gets the same playerView so it can show and hide the controls.
            player = ExoPlayerFactory.NewSimpleInstance(Context, defaultTrackSelector);
            listener = new OnVideoTouchListener(Element, playerView);
            closedCaptionsImageView = view.FindViewById<ImageView>(Resource.Id.closedCaptionsImageView);

            player.VideoScalingMode = C.VideoScalingModeScaleToFit;
            // With PlayWhenReady set, playback starts by itself once a later Prepare has buffered
            // enough; no separate play call is made.
            player.PlayWhenReady = true;
            player.ShuffleModeEnabled = false;
            playerView.Player = player;
            // The controls start hidden, touching does not hide them, and a negative timeout
            // disables auto-hide. Their visibility therefore changes only through
            // OnVideoTouchListener.
            playerView.HideController();
            playerView.ControllerHideOnTouch = false;
            playerView.ControllerShowTimeoutMs = -1;
            playerView.ResizeMode = AspectRatioFrameLayout.ResizeModeFit;
            playerView.SetOnTouchListener(listener);

            return view;
        }

        /// <summary>
        /// Ons the element property changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Handle prop changes from element
            base.OnElementPropertyChanged(sender, e);
            // A reload happens only when Url itself changes to a non-empty value and a player
            // exists. Changing SubtitlesUrl alone does not reload, so new subtitles are picked up
            // on the next Url change.
            if (e.PropertyName == VideoPlayerView.UrlProperty.PropertyName &&
                !string.IsNullOrEmpty(Element.Url) && player != null) {
                LoadVideoUrl();
            }
        }

        /// <summary>
        /// Loads the video URL.
        /// </summary>
        private void LoadVideoUrl() {
            // Any exception from building sources or preparing is logged and swallowed. The player
            // then keeps whatever media it had before.
            try {
                LoadVideoUrlInternal();
            }
            catch (Exception e) {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Loads the video URL internal.
        /// </summary>
        private void LoadVideoUrlInternal() {
            // An empty Url leaves the current sources and the subtitle UI untouched.
            if (string.IsNullOrEmpty(Element.Url)) {
                return;
            }

            using (var videoUri = Uri.Parse(Element.Url)) {
                LoadVideoSource(videoUri);
            }

            // The video source is always rebuilt before the subtitles, so the merge check below
            // sees the current videoSource.
            if (!string.IsNullOrEmpty(Element.SubtitlesUrl)) {
                using (var subtitlesUri = Uri.Parse(Element.SubtitlesUrl)) {
                    LoadSubtitlesSource(subtitlesUri);
                }

                // Subtitles start out Enabled. The remove-then-add pair keeps exactly one Click
                // handler attached across repeated loads.
                Element.SubtitlesState = SubtitlesState.Enabled;
                closedCaptionsImageView.Visibility = ViewStates.Visible;
                closedCaptionsImageView.Clickable = true;
                closedCaptionsImageView.Click -= ClosedCaptionsImageView_Click;
                closedCaptionsImageView.Click += ClosedCaptionsImageView_Click;
            }
            else {
                // Invisible keeps the icon's layout space. Clearing both sources stops a previous
                // video's subtitles from being merged into this one.
                Element.SubtitlesState = SubtitlesState.NotAvailable;
                closedCaptionsImageView.Visibility = ViewStates.Invisible;
                closedCaptionsImageView.Clickable = false;
                subtitlesSource = null;
                videoWithSubtitlesSource = null;
            }

            // Both sources are needed for a merge. For example, a video with subtitles builds a
            // new MergingMediaSource on each load, while a video without subtitles leaves it null
            // and plays videoSource alone.
            if (videoSource != null && subtitlesSource != null) {
                videoWithSubtitlesSource =
                    new MergingMediaSource(new IMediaSource[] {videoSource, subtitlesSource});
            }

            player.PlayWhenReady = true;
            // Seeking to 0 and preparing with position and state reset makes each load start the
            // new media from the beginning, not from where the previous one stopped.
            player.SeekTo(0);
            if (videoWithSubtitlesSource != null) {
                player.Prepare(videoWithSubtitlesSource, true, true);
            }
            else {
                player.Prepare(videoSource, true, true);
            }
        }

        /// <summary>
        /// Loads the video source.
        /// </summary>
        /// <param name="videoUri">Video URI.</param>
        private void LoadVideoSource(Uri videoUri) {
            // Relative URIs are read with a plain DefaultDataSourceFactory, with no cache and no
            // headers. cacheVideoKey is not updated on this path, so it keeps any earlier absolute
            // URL.
            if (videoUri.IsRelative) {
                using (var dataSourceFactory = new DefaultDataSourceFactory(Context, RouterUtils.GetUserAgent()))
                using (var handler = new Handler()) {
                    videoSource = new ExtractorMediaSource(
                        videoUri,
                        dataSourceFactory,
                        new DefaultExtractorsFactory(),
                        handler,
                        null);
                }
            }
            else {
                using (var dataSourceFactory = new DefaultHttpDataSourceFactory(RouterUtils.GetUserAgent())) {
                    // Authorization is added only for an authenticated user: a bearer value when
                    // IsOpenAMoAuth is set, otherwise a basic value. The null-conditional call
                    // passes null when that header value is missing.
                    if (CredentialsService.IsAuthenticated()) {
                        if (Globals.IsOpenAMoAuth) {
                            dataSourceFactory.DefaultRequestProperties
                                .Set(
                                    HttpRequestHeader.Authorization.ToString(),
                                    CredentialsService.AuthenticationBearerHeaderValue
                                        ?.ToString());
                        }
                        else {
                            dataSourceFactory.DefaultRequestProperties
                                .Set(
                                    HttpRequestHeader.Authorization.ToString(),
                                    CredentialsService.AuthenticationBasicHeaderValue
                                        ?.ToString());
                        }
                    }

                    // The site header and the Accept-Language locale are sent only for URLs that
                    // IsGraphQLUrl recognises.
                    if (RouterUtils.IsGraphQLUrl(Element.Url)) {
                        dataSourceFactory.DefaultRequestProperties.Set(
                            SiteHeadersGlobals.Name,
                            SiteHeadersGlobals.CurrentSiteValue);
                        dataSourceFactory.DefaultRequestProperties.Set(
                            "Accept-Language",
                            LocalizeService.GetLocale());
                    }

                    // Reads go through the shared cache. FlagIgnoreCacheOnError makes a failed
                    // cache read fall back to the HTTP source instead of failing playback.
                    using (var cacheDataSourceFactory =
                        new CacheDataSourceFactory(SimpleCacheHelper.Cache,
                            dataSourceFactory, CacheDataSource.FlagIgnoreCacheOnError))
                    using (var handler = new Handler()) {
                        videoSource = new ExtractorMediaSource(
                            videoUri,
                            cacheDataSourceFactory,
                            new DefaultExtractorsFactory(),
                            handler,
                            null);
                    }

                    // The URI string is stored so that Dispose can look up and remove the cached
                    // spans under this key.
                    cacheVideoKey = videoUri.ToString();
                }
            }
        }

        /// <summary>
        /// Loads the subtitles source.
        /// </summary>
        /// <param name="subtitlesUri">Subtitles URI.</param>
        private void LoadSubtitlesSource(Uri subtitlesUri) {
            // This follows LoadVideoSource, but it builds a single-sample WebVTT text track marked
            // as the default selection, with an unset duration.
            if (subtitlesUri.IsRelative) {
                using (var dataSourceFactory = new DefaultDataSourceFactory(Context, RouterUtils.GetUserAgent()))
                using (var textFormat =
                    Format.CreateTextSampleFormat(null, MimeTypes.TextVtt, C.SelectionFlagDefault, null)) {
                    subtitlesSource =
                        new SingleSampleMediaSource(subtitlesUri, dataSourceFactory, textFormat,
                            C.TimeUnset);
                }
            }
            else {
                // The headers match the video path, but the GraphQL check below uses SubtitlesUrl
                // rather than Url.
                using (var dataSourceFactory = new DefaultHttpDataSourceFactory(RouterUtils.GetUserAgent())) {
                    if (CredentialsService.IsAuthenticated()) {
                        if (Globals.IsOpenAMoAuth) {
                            dataSourceFactory.DefaultRequestProperties
                                .Set(
                                    HttpRequestHeader.Authorization.ToString(),
                                    CredentialsService.AuthenticationBearerHeaderValue
                                        ?.ToString());
                        }
                        else {
                            dataSourceFactory.DefaultRequestProperties
                                .Set(
                                    HttpRequestHeader.Authorization.ToString(),
                                    CredentialsService.AuthenticationBasicHeaderValue
                                        ?.ToString());
                        }
                    }

                    if (RouterUtils.IsGraphQLUrl(Element.SubtitlesUrl)) {
                        dataSourceFactory.DefaultRequestProperties.Set(
                            SiteHeadersGlobals.Name,
                            SiteHeadersGlobals.CurrentSiteValue);
                        dataSourceFactory.DefaultRequestProperties.Set(
                            "Accept-Language",
                            LocalizeService.GetLocale());
                    }

                    // The subtitle file goes through the same shared cache and fallback flag as
                    // the video.
                    using (var cacheDataSourceFactory =
                        new CacheDataSourceFactory(SimpleCacheHelper.Cache, dataSourceFactory, CacheDataSource.FlagIgnoreCacheOnError))
                    using (var textFormat =
                        Format.CreateTextSampleFormat(null, MimeTypes.TextVtt, C.SelectionFlagDefault, null)) {
                        subtitlesSource =
                            new SingleSampleMediaSource(subtitlesUri, cacheDataSourceFactory, textFormat,
                                C.TimeUnset);
                    }

                    // This key is kept apart from cacheVideoKey, so Dispose evicts both files
                    // separately.
                    cacheSubtitleKey = subtitlesUri.ToString();
                }
            }
        }

        /// <summary>
        /// Handles the ClosedCaptionsImageView Click event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void ClosedCaptionsImageView_Click(object sender, EventArgs e) {
            // This toggles between Enabled and Disabled only. For example, Enabled becomes
            // Disabled, which sets the subtitle view to Gone and shows the hidden-captions icon; a
            // second click restores Visible and the visible icon.
            Element.SubtitlesState = Element.SubtitlesState == SubtitlesState.Enabled
                ? SubtitlesState.Disabled
                : SubtitlesState.Enabled;
            playerView.SubtitleView.Visibility = Element.SubtitlesState == SubtitlesState.Enabled
                ? ViewStates.Visible
                : ViewStates.Gone;
            closedCaptionsImageView.SetImageResource(Element.SubtitlesState == SubtitlesState.Enabled
                ? Resource.Drawable.ic_closed_captions_visible
                : Resource.Drawable.ic_closed_captions_hidden);
        }

        /// <summary>
        /// Tries the remove assets from cache.
        /// </summary>
        /// <param name="key">Key.</param>
        private void TryRemoveAssetsFromCache(string key) {
            // GetCachedSpans returns a Java set, which is converted to an enumerable so each span
            // can be removed. Any failure is logged, so disposal carries on.
            try {
                var cachedSpansSet = SimpleCacheHelper.Cache.GetCachedSpans(key);
                var cachedSpans = cachedSpansSet.ToEnumerable<CacheSpan>();
                foreach (var cachedSpan in cachedSpans) {
                    SimpleCacheHelper.Cache.RemoveSpan(cachedSpan);
                }
            }
            catch (Exception e) {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Dispose the specified disposing.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> disposing.</param>
        protected override void Dispose(bool disposing) {
            // Native objects are released only when disposing is true. The player is stopped,
            // released and then disposed in that order. An ObjectDisposedException means it was
            // already gone, and the field is simply cleared.
            if (disposing) {
                if (player != null) {
                    try {
                        player.Stop();
                        player.Release();
                        player.Dispose();
                    }
                    catch (ObjectDisposedException) {
                        player = null;
                    }
                }
                
                playerView?.Dispose();
                videoSource?.Dispose();
                subtitlesSource?.Dispose();
                videoWithSubtitlesSource?.Dispose();
                listener?.Dispose();
                defaultBandwidthMeter?.Dispose();
                adaptiveTrackSelectionFactory?.Dispose();
                defaultTrackSelector?.Dispose();

                // Cache eviction runs after the player and sources are released, and only for keys
                // recorded from absolute URLs.
                if (!string.IsNullOrEmpty(cacheVideoKey)) {
                    TryRemoveAssetsFromCache(cacheVideoKey);
                }

                if (!string.IsNullOrEmpty(cacheSubtitleKey)) {
                    TryRemoveAssetsFromCache(cacheSubtitleKey);
                }
            }

            // Fields are cleared whatever the value of disposing, so later OnElementChanged or
            // property callbacks see a null player and skip loading.
            player = null;
            playerView = null;
            videoSource = null;
            subtitlesSource = null;
            videoWithSubtitlesSource = null;
            listener = null;
            defaultBandwidthMeter = null;
            adaptiveTrackSelectionFactory = null;
            defaultTrackSelector = null;

            // The image view itself is not disposed; only its Click handler is detached.
            if (closedCaptionsImageView != null) {
                closedCaptionsImageView.Click -= ClosedCaptionsImageView_Click;
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// On Video Touch Listener.
    /// </summary>
    internal class OnVideoTouchListener : Java.Lang.Object, global::Android.Views.View.IOnTouchListener {
        // Generic Declaration
        private readonly PlayerView playerView;
        /// <summary>
        /// The element is held so that every controller toggle can be reported back through
        /// ShowIndicatorChanged.
        /// </summary>
        private readonly VideoPlayerView videoPlayerView;

        /// <summary>
        /// Both references come from CreateNativeControl. The element passed in is the one present
        /// when the control was first built.
        /// </summary>
        public OnVideoTouchListener(VideoPlayerView videoPlayerView, PlayerView playerView) {
            this.videoPlayerView = videoPlayerView;
            this.playerView = playerView;
        }

        /// <summary>
        /// Ons the touch.
        /// </summary>
        /// <returns><c>true</c>, if touch was oned, <c>false</c> otherwise.</returns>
        /// <param name="v">v.</param>
        /// <param name="e">e.</param>
        public bool OnTouch(global::Android.Views.View v, MotionEvent e) {
            // Only the press itself matters here; move, up and cancel actions fall through.
            var action = e.Action;

            // Each Down toggles the controls and tells the element whether they are now shown. For
            // example, if the controls are hidden, a tap shows them and reports true.
            if (action == MotionEventActions.Down) {
                if (playerView.IsControllerVisible) {
                    playerView.HideController();
                    videoPlayerView.ShowIndicatorChanged(false);
                }
                else {
                    playerView.ShowController();
                    videoPlayerView.ShowIndicatorChanged(true);
                }

                // Returning true consumes the Down event. Every other action returns false and is
                // left to other handlers.
                return true;
            }


            return false;
        }

        /// <summary>
        /// Dispose the specified disposing.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> disposing.</param>
        protected override void Dispose(bool disposing) {
            // Disposing the listener also disposes the PlayerView it was given.
            if (disposing) {
                playerView?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
