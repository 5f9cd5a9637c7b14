/*
 * Cross-platform video view whose bindable properties describe the video, and whose commands and
 * methods drive playback by raising PropertyChanged for property names used only as signals. State
 * comes back through public methods such as VideoIsPlaying and VideoHasBeenInitied, which set
 * IsPlaying and HasBeenInitiated and so recompute the read-only IsLoading. Players coordinate
 * through MessagingCenter. Each one subscribes while it has a Parent, and
 * StopAllVideoPlayingExceptThis or the static StopAllVideoPlaying broadcast a request that makes
 * subscribed players raise their stop signal.
 */
using System;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.ContentViews
{
    public class VideoPlayer :
        ContentView
    {
        #region Public events

        /// <summary>
        /// Raised by UrlLoaded with empty event args.
        /// </summary>
        public event EventHandler OnUrlLoad;

        #endregion

        #region Constants

        /// <summary>
        /// These are MessagingCenter message names. The first is sent with a VideoPlayer as sender
        /// and the second with a string, and a subscription receives a message only when its sender
        /// type matches.
        /// </summary>
        private const string STOP_ALL_VIDEO_PLAYING_EXCEPT_THIS = "STOP_ALL_VIDEO_PLAYING_EXCEPT_THIS";
        private const string STOP_ALL_VIDEO_PLAYING = "STOP_ALL_VIDEO_PLAYING";

        #endregion

        #region Bindable properties

        public static readonly BindableProperty UrlProperty = BindableProperty.Create(nameof(Url), typeof(string), typeof(VideoPlayer), string.Empty, BindingMode.OneWay);
        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set
            {
                SetValue(UrlProperty, value);
                // Only assignments through this CLR setter call StartVideo. A value applied by a
                // binding goes through SetValue directly and raises no start signal.
                StartVideo();
            }
        }

        public static readonly BindableProperty HeightVideoProperty = BindableProperty.Create(nameof(HeightVideo), typeof(int), typeof(VideoPlayer), 0, BindingMode.OneWay);
        public int HeightVideo
        {
            get { return (int)GetValue(HeightVideoProperty); }
            set { SetValue(HeightVideoProperty, value); }
        }

        public static readonly BindableProperty WidthVideoProperty = BindableProperty.Create(nameof(WidthVideo), typeof(int), typeof(VideoPlayer), 0, BindingMode.OneWay);
        public int WidthVideo
        {
            get { return (int)GetValue(WidthVideoProperty); }
            set { SetValue(WidthVideoProperty, value); }
        }

        public static readonly BindableProperty LoopingProperty = BindableProperty.Create(nameof(Looping), typeof(bool), typeof(VideoPlayer), false, BindingMode.OneWay);
        public bool Looping
        {
            get { return (bool)GetValue(LoopingProperty); }
            set { SetValue(LoopingProperty, value); }
        }

        public static readonly BindableProperty HorizontallyFlippedProperty = BindableProperty.Create(nameof(HorizontallyFlipped), typeof(bool), typeof(VideoPlayer), false, BindingMode.OneWay);
        public bool HorizontallyFlipped
        {
            get { return (bool)GetValue(HorizontallyFlippedProperty); }
            set { SetValue(HorizontallyFlippedProperty, value); }
        }

        public static readonly BindableProperty PreloadVideoProperty = BindableProperty.Create(nameof(PreloadVideo), typeof(bool), typeof(VideoPlayer), false, BindingMode.OneWay);
        public bool PreloadVideo
        {
            get { return (bool)GetValue(PreloadVideoProperty); }
            set { SetValue(PreloadVideoProperty, value); }
        }

        public static readonly BindableProperty IsPlayingProperty = BindableProperty.Create(nameof(IsPlaying), typeof(bool), typeof(VideoPlayer), false, BindingMode.TwoWay);
        public bool IsPlaying
        {
            get { return (bool)GetValue(IsPlayingProperty); }
            set
            {
                SetValue(IsPlayingProperty, value);
                // IsLoading is recomputed only when IsPlaying is set through this setter, as
                // VideoIsPlaying and VideoIsStopped do. A binding update bypasses it and leaves
                // IsLoading unchanged.
                UpdateIsLoading();
            }
        }

        public static readonly BindableProperty IsMutedProperty = BindableProperty.Create(nameof(IsMuted), typeof(bool), typeof(VideoPlayer), false, BindingMode.TwoWay);
        public bool IsMuted
        {
            get { return (bool)GetValue(IsMutedProperty); }
            set { SetValue(IsMutedProperty, value); }
        }

        /// <summary>
        /// This is a read-only bindable property: only code holding the internal key can set it, so
        /// outside code can read or bind to it but not assign it. Its default mode is
        /// OneWayToSource, so a binding pushes the computed value out to the bound source.
        /// </summary>
        internal static readonly BindablePropertyKey IsLoadingPropertyKey = BindableProperty.CreateReadOnly(nameof(IsLoading), typeof(bool), typeof(VideoPlayer), false, BindingMode.OneWayToSource);
        public static readonly BindableProperty IsLoadingProperty = IsLoadingPropertyKey.BindableProperty;
        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            internal set { SetValue(IsLoadingPropertyKey, value); }
        }

        public static readonly BindableProperty HasBeenInitiatedProperty = BindableProperty.Create(nameof(HasBeenInitiated), typeof(bool), typeof(VideoPlayer), false, BindingMode.OneWay);
        public bool HasBeenInitiated
        {
            get { return (bool)GetValue(HasBeenInitiatedProperty); }
            set
            {
                SetValue(HasBeenInitiatedProperty, value);
                // As with IsPlaying, IsLoading follows this value only when it is set through the
                // CLR setter.
                UpdateIsLoading();
            }
        }

        /// <summary>
        /// These four properties have no CLR accessors and their values are never set here. Only
        /// their PropertyName is raised through OnPropertyChanged, as a command signal.
        /// </summary>
        public static readonly BindableProperty IsStartProperty = BindableProperty.Create("IsStart", typeof(bool), typeof(VideoPlayer), false, BindingMode.TwoWay);
        public static readonly BindableProperty IsStopProperty = BindableProperty.Create("IsStop", typeof(bool), typeof(VideoPlayer), false, BindingMode.TwoWay);
        public static readonly BindableProperty IsStartStopProperty = BindableProperty.Create("IsStartStop", typeof(bool), typeof(VideoPlayer), false, BindingMode.TwoWay);
        public static readonly BindableProperty DisposeProperty = BindableProperty.Create("Dispose", typeof(bool), typeof(VideoPlayer), false, BindingMode.TwoWay);

        public static readonly BindableProperty LastOrientationProperty = BindableProperty.Create(nameof(LastOrientation), typeof(DeviceRealOrientation), typeof(VideoPlayer), DeviceRealOrientation.Portrait, BindingMode.OneWay);
        public DeviceRealOrientation LastOrientation
        {
            get { return (DeviceRealOrientation)GetValue(LastOrientationProperty); }
            set { SetValue(LastOrientationProperty, value); }
        }

        public static readonly BindableProperty NeedTransformProperty = BindableProperty.Create(nameof(NeedTransform), typeof(bool), typeof(VideoPlayer), true, BindingMode.OneWay);
        public bool NeedTransform
        {
            get { return (bool)GetValue(NeedTransformProperty); }
            set { SetValue(NeedTransformProperty, value); }
        }

        public static readonly BindableProperty CenterVideoProperty = BindableProperty.Create(nameof(CenterVideo), typeof(bool), typeof(VideoPlayer), true, BindingMode.OneWay);
        public bool CenterVideo
        {
            get { return (bool)GetValue(CenterVideoProperty); }
            set { SetValue(CenterVideoProperty, value); }
        }

        public static readonly BindableProperty IsVideoLibraryProperty = BindableProperty.Create(nameof(IsVideoLibrary), typeof(bool), typeof(VideoPlayer), false, BindingMode.OneWay);
        public bool IsVideoLibrary
        {
            get { return (bool)GetValue(IsVideoLibraryProperty); }
            set { SetValue(IsVideoLibraryProperty, value); }
        }

        public static readonly BindableProperty StartVideoCommandProperty = BindableProperty.Create(nameof(StartVideoCommand), typeof(ICommand), typeof(VideoPlayer), null, BindingMode.TwoWay);
        public ICommand StartVideoCommand
        {
            get { return (ICommand)GetValue(StartVideoCommandProperty); }
            set { SetValue(StartVideoCommandProperty, value); }
        }

        public static readonly BindableProperty StopVideoCommandProperty = BindableProperty.Create(nameof(StopVideoCommand), typeof(ICommand), typeof(VideoPlayer), null, BindingMode.TwoWay);
        public ICommand StopVideoCommand
        {
            get { return (ICommand)GetValue(StopVideoCommandProperty); }
            set { SetValue(StopVideoCommandProperty, value); }
        }

        public static readonly BindableProperty StartStopVideoCommandProperty = BindableProperty.Create(nameof(StartStopVideoCommand), typeof(ICommand), typeof(VideoPlayer), null, BindingMode.TwoWay);
        public ICommand StartStopVideoCommand
        {
            get { return (ICommand)GetValue(StartStopVideoCommandProperty); }
            set { SetValue(StartStopVideoCommandProperty, value); }
        }

        public static readonly BindableProperty MuteVideoCommandProperty = BindableProperty.Create(nameof(MuteVideoCommand), typeof(ICommand), typeof(VideoPlayer), null, BindingMode.TwoWay);
        public ICommand MuteVideoCommand
        {
            get { return (ICommand)GetValue(MuteVideoCommandProperty); }
            set { SetValue(MuteVideoCommandProperty, value); }
        }

        #endregion

        #region Constructor

        public VideoPlayer()
        {
            // Command(Action) ignores its parameter, so executing any of these commands with any
            // parameter just raises the matching signal.
            StartVideoCommand = new Command(StartVideo);
            StopVideoCommand = new Command(StopVideo);
            StartStopVideoCommand = new Command(StartStopVideo);
            MuteVideoCommand = new Command(MuteVideo);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Subscriptions follow the view's presence in the visual tree. Without the removal
            // branch, a detached player would keep reacting to stop broadcasts.
            if (Parent == null)
            {
                UnsubscribeToEvents();
            }
            else
            {
                SubscribeToEvents();
            }
        }

         ~VideoPlayer()
        {
            UnsubscribeToEvents();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Raises PropertyChanged for IsStart without changing any value. Listeners must react to
        /// the name, because there is no value to read.
        /// </summary>
        public void StartVideo() => OnPropertyChanged(IsStartProperty.PropertyName);

        public void StopVideo() => OnPropertyChanged(IsStopProperty.PropertyName);

        public void StartStopVideo() => OnPropertyChanged(IsStartStopProperty.PropertyName);

        /// <summary>
        /// Raises the IsMuted name without changing IsMuted, so it works as a mute signal, and the
        /// stored flag keeps whatever was last set.
        /// </summary>
        public void MuteVideo() => OnPropertyChanged(IsMutedProperty.PropertyName);

        public void ForceDispose()
        {
            // The dispose signal is raised before HasBeenInitiated is cleared. Clearing it
            // recomputes IsLoading, so if IsPlaying is still true, IsLoading becomes true again.
            OnPropertyChanged(DisposeProperty.PropertyName);
            HasBeenInitiated = false;
        }

        /// <summary>
        /// These public callbacks set state through the CLR setters so that IsLoading is
        /// recomputed. For example, VideoIsPlaying followed by VideoHasBeenInitied gives IsLoading
        /// true and then false.
        /// </summary>
        public void VideoIsPlaying() { IsPlaying = true; }

        public void VideoHasBeenInitied() { HasBeenInitiated = true; }

        public void VideoIsStopped() { IsPlaying = false; }

        /// <summary>
        /// Every subscribed player receives this message, including the sender, and the handler in
        /// SubscribeToEvents decides which of them stop.
        /// </summary>
        public void StopAllVideoPlayingExceptThis() => MessagingCenter.Instance.Send(this, STOP_ALL_VIDEO_PLAYING_EXCEPT_THIS);

        public void UrlLoaded() => OnUrlLoad?.Invoke(this, EventArgs.Empty);

        #endregion

        #region Suscription of Events

        private void SubscribeToEvents()
        {
            // Typed on a VideoPlayer sender, so this handler matches only messages sent with a
            // VideoPlayer, such as those from StopAllVideoPlayingExceptThis.
            MessagingCenter.Instance.Subscribe(this, STOP_ALL_VIDEO_PLAYING_EXCEPT_THIS, (VideoPlayer sender) =>
            {
                // On Android, only players whose Url differs from the sender's are stopped, so
                // every player showing the same Url keeps playing. On iOS there is no Url check,
                // so every subscribed player except the sender is asked to stop. Other
                // platforms ignore the message.
                if (Device.RuntimePlatform == Device.Android)
                {
                    if (Url != sender.Url)
                    {
                        StopVideo();
                    }
                }
                else if (Device.RuntimePlatform == Device.iOS && sender != this)
                {
                    StopVideo();
                }
            });

            // Stops this player unconditionally, including on platforms the other handler ignores.
            MessagingCenter.Instance.Subscribe<string>(this, STOP_ALL_VIDEO_PLAYING, (sender) =>
            {
                StopVideo();
            });
        }

        private void UnsubscribeToEvents()
        {
            // The sender types must match those used at subscription, or the handlers stay
            // registered.
            MessagingCenter.Instance.Unsubscribe<VideoPlayer>(this, STOP_ALL_VIDEO_PLAYING_EXCEPT_THIS);
            MessagingCenter.Instance.Unsubscribe<string>(this, STOP_ALL_VIDEO_PLAYING);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Loading means playback is requested but not yet initiated. IsPlaying true with
        /// HasBeenInitiated false gives true, and every other pair gives false.
        /// </summary>
        void UpdateIsLoading() => IsLoading = !HasBeenInitiated && IsPlaying;

        #endregion
        #region Public static methods

        /// <summary>
        /// Sends string.Empty as the sender because the matching subscription is typed on string,
        /// and each subscribed player then raises its stop signal.
        /// </summary>
        public static void StopAllVideoPlaying() => MessagingCenter.Instance.Send(string.Empty, STOP_ALL_VIDEO_PLAYING);

        #endregion
    }
}
