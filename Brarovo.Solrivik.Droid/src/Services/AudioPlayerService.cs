/*
 * Plays podcast audio through ExoPlayer and mirrors its play or pause state in a custom
 * notification. Each instance builds its own player, but the static ActiveService marks the one
 * whose audio is current. Intents reaching OnStartCommand may land on a different instance that
 * Android created, so they are routed to it through the methods ending in Active. Callers use
 * Load(IAudible) first, then Play, Start, Pause, Seek or Dispose. Notification and audio-focus
 * work is requested by sending intents back to this service rather than done inline.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Media;
using Android.Net;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.Core.App;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Extractor;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.Upstream;
using Com.Google.Android.Exoplayer2.Upstream.Cache;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Droid.Helpers;
using Java.Interop;
using Java.Lang;
using Java.Lang.Annotation;
using Application = Android.App.Application;
using Object = Java.Lang.Object;
using Uri = Android.Net.Uri;

namespace Brarovo.Solrivik.Droid.Services
{
    [Android.Runtime.PreserveAttribute(AllMembers = true)]
    [Service]
    [IntentFilter(new[] { ActionPlay, ActionPause, ActionStop, UpdateNotification, DeleteNotification, RequestFocus })]
    public class AudioPlayerService : Service, IAudioPlayer, IDisposable, AudioManager.IOnAudioFocusChangeListener
    {
        // Shared by all instances: the service whose player the notification, focus changes and
        // intent actions act on. Load and Start set it; a DeleteNotification intent clears it to
        // null.
        public static AudioPlayerService ActiveService;
        // Once true, UpdateNotification intents are dropped, so a notification the user dismissed
        // is not rebuilt by later state changes. Load and Start reset it to false.
        static bool ignoreNotificationUpdate;

        public const string ActionPlay = "inet.service.podcast.action.play";
        public const string ActionPause = "inet.service.podcast.action.pause";
        public const string ActionStop = "inet.service.podcast.action.stop";
        public const string UpdateNotification = "inet.service.podcast.notification.ui.update";
        public const string DeleteNotification = "inet.service.podcast.notification.ui.delete";
        public const string RequestFocus = "inet.service.podcast.requestfocus";
        public const string PODCAST_CHANNEL_ID = "Podcast audio player";
        // A fixed id, so each SetNotification call replaces the same notification instead of
        // adding another.
        private const int NOTIFICATION_ID = 4831;

        private readonly Context context = Application.Context;
        private readonly DefaultBandwidthMeter defaultBandwidthMeter;
        private readonly AdaptiveTrackSelection.Factory adaptiveTrackSelectionFactory;
        private readonly DefaultTrackSelector defaultTrackSelector;

        public SimpleExoPlayer player;
        private ExtractorMediaSource extractorMediaSource;
        private AudioPlayerListener audioPlayerListener;
        private string title = string.Empty;
        private string subtitle = string.Empty;

        public Action OnPreparedAudio { get; set; }
        public Action<bool> OnPlayPauseBackgroundTapped { get; set; }

        // ExoPlayer reports milliseconds, so 90500 becomes 90.5 seconds. A non-positive duration,
        // or no player, reports 0.
        public double Duration => player != null && player.Duration > 0 ? player.Duration / 1000d : 0;
        public double CurrentPosition => player != null ? (double)player.CurrentPosition / 1000 : 0;
        public bool IsPlaying => player != null && player.PlayWhenReady;
        public bool IsPlayingActive => ActiveService?.player?.PlayWhenReady ?? false;
        public bool IsPrepared
        {
            get => isPrepared;
            // The assignment is discarded, so IsPrepared only reflects the private field that Load
            // and DeletePlayer set.
            set => _ = value;
        }

        public bool CanSeek => player != null;

        // Every instance, including one Android creates to deliver an intent, builds a player
        // here. PlayWhenReady starts false, so nothing sounds until Load or Start.
        public AudioPlayerService()
        {
            defaultBandwidthMeter = new DefaultBandwidthMeter();
            adaptiveTrackSelectionFactory = new AdaptiveTrackSelection.Factory(defaultBandwidthMeter);
            defaultTrackSelector = new DefaultTrackSelector(adaptiveTrackSelectionFactory);
            player = ExoPlayerFactory.NewSimpleInstance(context, defaultTrackSelector);
            player.PlayWhenReady = false;
            player.ShuffleModeEnabled = false;
        }

        public override Android.OS.IBinder OnBind(Android.Content.Intent intent)
        {
            // Returning null leaves the service start-only; all commands arrive through
            // OnStartCommand.
            return null;
        }

        [return: GeneratedEnum]
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            if (intent?.Action == ActionPlay)
            {
                PlayActive();
            }
            else if (intent?.Action == UpdateNotification)
            {
                if (!ignoreNotificationUpdate) SetNotification();
            }
            else if (intent?.Action == DeleteNotification)
            {
                ignoreNotificationUpdate = true;
                PauseActive(false);
                // A Dispose call deferred while this service was active is completed here, once
                // the notification is gone.
                if (ActiveService?.disposeWhenDone == true)
                    ActiveService.Dispose();
                ActiveService = null;
            }
            else if (intent?.Action == RequestFocus)
            {
                RequestAudioFocusActive();
            }

            return base.OnStartCommand(intent, flags, startId);
        }

        private void Load(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            // The media source is built and prepared only once per player. Later calls skip
            // straight to resuming playback, and the url is not reread.
            if (!IsPrepared)
            {
                CacheDataSourceFactory cacheDataSourceFactory;
                using (var defaultHttpSourceFactory = new DefaultHttpDataSourceFactory(RouterUtils.GetUserAgent()))
                {
                    // The same Authorization header carries either the bearer or the basic
                    // credential, depending on Globals.IsOpenAMoAuth. It is set on the factory
                    // before any request is made.
                    if (Globals.IsOpenAMoAuth)
                    {
                        defaultHttpSourceFactory.DefaultRequestProperties.Set(System.Net.HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBearerHeaderValue?.ToString());
                    }
                    else
                    {
                        defaultHttpSourceFactory.DefaultRequestProperties.Set(System.Net.HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBasicHeaderValue?.ToString());
                    }
                    // Reads go through the shared SimpleCache, limited to 1024 * 1024 * 25 =
                    // 26,214,400 bytes with least-recently-used eviction. FlagIgnoreCacheOnError
                    // makes cache errors fall back to the network.
                    cacheDataSourceFactory = new CacheDataSourceFactory(SimpleCacheHelper.Cache, defaultHttpSourceFactory, CacheDataSource.FlagIgnoreCacheOnError);
                }

                using (var mediaSource = new DefaultExtractorsFactory().SetMp3ExtractorFlags(1))
                {
                    using (var uri = Uri.Parse(url))
                    {
                        using (var handler = new Android.OS.Handler())
                        {
                            extractorMediaSource = new ExtractorMediaSource(uri, cacheDataSourceFactory, mediaSource, handler, null);
                        }
                    }
                }
                cacheDataSourceFactory.Dispose();
                cacheDataSourceFactory = null;

                // The listener captures the callbacks as they are now, so OnPreparedAudio and
                // OnPlayPauseBackgroundTapped must be set before the first Load.
                audioPlayerListener = new AudioPlayerListener(OnPreparedAudio, OnPlayPauseBackgroundTapped);

                player.AddListener(audioPlayerListener);
                player.Prepare(extractorMediaSource, resetPosition: true, resetState: true);
            }

            isPrepared = true;
            player.PlayWhenReady = true;
        }

        public void Load(IAudible item)
        {
            // An empty title shows as "INET" in the notification text; the subtitle is kept as
            // given.
            title = string.IsNullOrEmpty(item.Title) ? "INET" : item.Title;
            subtitle = item.Subtitle;
            // Any previously active service is paused, and disposed if its own Dispose was
            // deferred, before this one takes over as active.
            ActiveService?.Pause();
            if (ActiveService?.disposeWhenDone == true)
                ActiveService.Dispose();
            ActiveService = this;
            Load(item.Url);
            ignoreNotificationUpdate = false;
            RequestSetNotification();
            RequestAudioFocus();
        }

        private bool isPrepared = false;
        private bool isDisposed;
        private bool disposeWhenDone;

        private void DeletePlayer()
        {
            isPrepared = false;

            if (player != null)
            {
                player.Release();
                player.Dispose();
                player = null;
            }

            extractorMediaSource?.Dispose();
            audioPlayerListener?.Dispose();
            defaultBandwidthMeter?.Dispose();
            adaptiveTrackSelectionFactory?.Dispose();
            defaultTrackSelector?.Dispose();
        }

        public void Play()
        {
            if (player != null)
            {
                if (IsPlaying)
                {
                    Pause();
                }
                else
                {
                    Start();
                }
            }
        }

        private void PlayActive()
        {
            // Acts on ActiveService rather than this instance, since the intent may have reached
            // another instance. Throws if no service is active.
            if (ActiveService.player != null)
            {
                if (IsPlayingActive)
                {
                    ActiveService.PauseActive(true);
                }
                else
                {
                    ActiveService.StartActive();
                }
            }
        }

        public void Start()
        {
            if (player != null)
            {
                player.PlayWhenReady = true;
                ActiveService = this;
                ignoreNotificationUpdate = false;
                RequestSetNotification();
                RequestAudioFocus();
            }
        }

        public void StartActive()
        {
            if (ActiveService.player != null)
            {
                // Unlike Start, this leaves ActiveService unchanged and does not clear
                // ignoreNotificationUpdate.
                ActiveService.player.PlayWhenReady = true;
                RequestSetNotification();
                RequestAudioFocus();
            }
        }

        public void Pause()
        {
            if (player != null)
            {
                player.PlayWhenReady = false;
                RequestSetNotification();
            }
        }

        // updateUI is false when the notification is being deleted, so pausing does not send an
        // intent that recreates it.
        private void PauseActive(bool updateUI)
        {
            if (ActiveService != null)
            {
                if (ActiveService.player != null)
                {
                    ActiveService.player.PlayWhenReady = false;
                }
                if (updateUI) RequestSetNotification();
            }
        }

        public void Seek(double position)
        {
            if (CanSeek)
            {
                // Fractional seconds are dropped before converting to milliseconds, so 12.7 seeks
                // to 12000.
                player?.SeekTo((long)((int)position * 1000));
            }
        }

        // The notification is rebuilt in OnStartCommand, where ignoreNotificationUpdate can
        // suppress it, rather than directly here.
        void RequestSetNotification()
        {
            var notificationsIntent = new Intent(context, typeof(AudioPlayerService));
            notificationsIntent.SetAction(UpdateNotification);
            context.StartService(notificationsIntent);
        }

        void SetNotification()
        {
            // Dismissing the notification fires GetDeleteIntent. The notification is not ongoing,
            // so it can be swiped away.
            var notification = new NotificationCompat.Builder(this, PODCAST_CHANNEL_ID)
                .SetAutoCancel(false)
                .SetOngoing(false)
                .SetSmallIcon(Resource.Drawable.ic_notification)
                .SetOnlyAlertOnce(true)
                .SetPriority(NotificationCompat.PriorityLow)
                .SetDeleteIntent(GetDeleteIntent())
                .SetContent(BuildUpdate());

            var compatManager = NotificationManagerCompat.From(this);
            compatManager.Notify(NOTIFICATION_ID, notification.Build());
        }

        public Android.Widget.RemoteViews BuildUpdate()
        {
            // All text and icons come from ActiveService, not this instance, so ActiveService must
            // be non-null here.
            RemoteViews remoteViews = new RemoteViews(context.PackageName, Resource.Layout.custom_notification);

            var pendingIntentToPause = new Intent("inet.podcast.notification.action.interact");
            // The play or pause button sends a broadcast; FLAG_UPDATE_CURRENT reuses one pending
            // intent for every rebuild.
            var piToPause = PendingIntent.GetBroadcast(context, 0, pendingIntentToPause, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);
            remoteViews.SetOnClickPendingIntent(Resource.Id.notification_image_button, piToPause);

            remoteViews.SetTextViewText(Resource.Id.notification_textview_2, ActiveService.subtitle);
            // An empty subtitle hides its text view instead of showing a blank line.
            if (ActiveService.subtitle.IsNullOrEmpty()) remoteViews.SetViewVisibility(Resource.Id.notification_textview_2, Android.Views.ViewStates.Gone);

            string text;
            // Example: while playing an episode titled A, the view shows the pause icon and the
            // generic_playing text followed by "A" in quotes.
            if (ActiveService?.player != null && ActiveService.player.PlayWhenReady)
            {
                remoteViews.SetImageViewResource(Resource.Id.notification_image_button, Resource.Drawable.exo_controls_pause);
                text = $"{TextResources.generic_playing} \"{ActiveService.title}\"";
            }
            else
            {
                remoteViews.SetImageViewResource(Resource.Id.notification_image_button, Resource.Drawable.exo_controls_play);
                text = $"{TextResources.generic_paused} \"{ActiveService.title}\"";
            }

            remoteViews.SetTextViewText(Resource.Id.notification_textview, text);
            return remoteViews;
        }

        public PendingIntent GetDeleteIntent()
        {
            var deleteIntent = new Intent("inet.podcast.notification.ui.delete");
            // OneShot lets the delete broadcast be sent at most once for this pending intent.
            return PendingIntent.GetBroadcast(context, 0, deleteIntent, PendingIntentFlags.OneShot | PendingIntentFlags.Immutable);
        }

        void RequestAudioFocus()
        {
            var audioIntent = new Intent(context, typeof(AudioPlayerService));
            audioIntent.SetAction(RequestFocus);
            context.StartService(audioIntent);
        }

        void RequestAudioFocusActive()
        {
            var audioManager = (AudioManager)GetSystemService(AudioService);
            // Requests permanent focus for music playback with this service as listener.
            // OnAudioFocusChange then pauses the active service when focus is lost.
            var res = audioManager.RequestAudioFocus((new AudioFocusRequestClass.Builder(AudioFocus.Gain)
                            .SetAudioAttributes((new AudioAttributes.Builder()).SetLegacyStreamType(Stream.Music).Build())).SetOnAudioFocusChangeListener(this).Build());
        }

        protected override void Dispose(bool disposing)
        {
            // Ignore if delete, we have to play the track yet
            if (isDisposed || player == null) return;

            // Managed players and factories are released only on an explicit Dispose, not from the
            // finalizer.
            if (disposing)
            {
                DeletePlayer();
            }

            isDisposed = true;

            base.Dispose(disposing);
        }

        ~AudioPlayerService()
        {
            Dispose(disposing: false);
        }

        public new void Dispose()
        {
            // The active service with a live player is not torn down on its first Dispose call, so
            // its audio keeps playing. It is only flagged, and a later Load or a notification
            // delete completes the disposal. A second direct call disposes it at once.
            if (ActiveService == this && player != null && !disposeWhenDone)
            {
                disposeWhenDone = true;
                return;
            }

            // https://dzone.com/articles/when-do-you-override-finalizedispose-vs-using-clos
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public void OnAudioFocusChange([GeneratedEnum] AudioFocus focusChange)
        {
            // Any loss, including transient loss or loss that would allow ducking, pauses the
            // active service and refreshes its notification.
            if (focusChange == AudioFocus.Loss || focusChange == AudioFocus.LossTransient || focusChange == AudioFocus.LossTransientCanDuck)
            {
                PauseActive(true);
            }
        }

        // Relays ExoPlayer events to the service's callbacks. All other events are ignored.
        public class AudioPlayerListener : Object, IPlayerEventListener
        {
            public AudioPlayerListener(Action onPreparedAudio, Action<bool> onPlayStateChanged)
            {
                OnPreparedAudio = onPreparedAudio;
                OnPlayStateChanged = onPlayStateChanged;
            }

            public Action OnPreparedAudio { get; set; }
            public Action<bool> OnPlayStateChanged { get; set; }

            public void OnLoadingChanged(bool p0)
            {
            }

            public void OnPlaybackParametersChanged(PlaybackParameters p0)
            {
            }

            public void OnPlayerError(ExoPlaybackException p0)
            {
            }

            public void OnPlayerStateChanged(bool p0, int p1)
            {
                // Always passes true, whatever the playWhenReady and state arguments are.
                OnPlayStateChanged?.Invoke(obj: true);
            }

            public void OnPositionDiscontinuity(int p0)
            {
            }

            public void OnRepeatModeChanged(int p0)
            {
            }

            public void OnSeekProcessed()
            {
            }

            public void OnShuffleModeEnabledChanged(bool p0)
            {
            }

            public void OnTimelineChanged(Timeline p0, Object p1, int p2)
            {
                // Not awaited, so the callback runs about one second after each timeline change
                // without blocking the player's thread.
                OnInvokePrepareAudio().ConfigureAwait(continueOnCapturedContext: false);
            }

            public async Task OnInvokePrepareAudio()
            {
                await Task.Delay(1000);
                OnPreparedAudio?.Invoke();
            }

            public void OnTracksChanged(Com.Google.Android.Exoplayer2.Source.TrackGroupArray p0,
                TrackSelectionArray p1)
            {
            }
        }
    }
}
