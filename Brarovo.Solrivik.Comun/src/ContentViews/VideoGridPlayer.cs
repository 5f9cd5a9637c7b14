/*
 * Bindable Xamarin.Forms view that holds the settings and state of one video (source and subtitle
 * URLs, size, looping, flip, mute, orientation, last frame) for whatever code listens to its
 * PropertyChanged. Actions are not values: StartVideo, StopVideo, StartStopVideo and ForceDispose
 * only raise PropertyChanged under the names IsStart, IsStop, IsStartStop and Dispose, and
 * listeners act on those notifications. Progress comes back through VideoIsPlaying,
 * VideoHasBeenInitied, VideoIsStopped and UrlLoaded, which set IsPlaying or HasBeenInitiated or
 * raise OnUrlLoad. IsLoading is derived from IsPlaying and HasBeenInitiated each time either is
 * set through its CLR setter.
 */
using System;
using System.IO;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.ContentViews
{
    public class VideoGridPlayer : ContentView
    {
        /// <summary>
        /// Raised only by UrlLoaded, with this control as sender and EventArgs.Empty; with no
        /// subscribers nothing happens.
        /// </summary>
        public event EventHandler OnUrlLoad;

        #region Properties

        /// <summary>
        /// These two flags and the other public fields below are plain fields, not bindable, so
        /// changing them raises no PropertyChanged and cannot be bound; listeners must read them
        /// directly.
        /// </summary>
        public bool IsSectionSingleInstant;
        public bool IsSectionMultipleInstants;

        /// <summary>
        /// Defaults to an empty string, as Url does, so an unset URL reads as "" rather than null.
        /// </summary>
        public static readonly BindableProperty SubtitlesUrlProperty = BindableProperty.Create(nameof(SubtitlesUrl), typeof(string), typeof(VideoGridPlayer), string.Empty,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty UrlProperty = BindableProperty.Create(nameof(Url), typeof(string), typeof(VideoGridPlayer), string.Empty,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty HeightVideoProperty = BindableProperty.Create(nameof(HeightVideo), typeof(int), typeof(VideoGridPlayer), 0,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty WidthVideoProperty = BindableProperty.Create(nameof(WidthVideo), typeof(int), typeof(VideoGridPlayer), 0,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty LoopingProperty = BindableProperty.Create(nameof(Looping), typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty HorizontallyFlippedProperty = BindableProperty.Create(nameof(HorizontallyFlipped), typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty PreloadVideoProperty = BindableProperty.Create(nameof(PreloadVideo), typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// TwoWay so a state change made here reaches the bound source; a binding writes through
        /// SetValue and skips the CLR setter, so only code that assigns IsPlaying itself recomputes
        /// IsLoading.
        /// </summary>
        public static readonly BindableProperty IsPlayingProperty = BindableProperty.Create(nameof(IsPlaying), typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.TwoWay);

        public bool IsInGallery;

        public static readonly BindableProperty IsMutedProperty = BindableProperty.Create(nameof(IsMuted), typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsAllMutedProperty = BindableProperty.Create(nameof(IsAllMuted), typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The key stays internal so only this assembly can write IsLoading; OneWayToSource pushes
        /// the computed value out to a bound source instead of reading one in.
        /// </summary>
        internal static readonly BindablePropertyKey IsLoadingPropertyKey = BindableProperty.CreateReadOnly(nameof(IsLoading), typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.OneWayToSource);
        /// <summary>
        /// Public read-only face of the key, which is what bindings and GetValue use.
        /// </summary>
        public static readonly BindableProperty IsLoadingProperty = IsLoadingPropertyKey.BindableProperty;

        public static readonly BindableProperty HasBeenInitiatedProperty = BindableProperty.Create(nameof(HasBeenInitiated), typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// IsStart, IsStop, IsStartStop and Dispose have no CLR property and this class never sets
        /// their values; only their PropertyName is used, as the name of a PropertyChanged
        /// notification that signals an action.
        /// </summary>
        public static readonly BindableProperty IsStartProperty = BindableProperty.Create("IsStart", typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsStopProperty = BindableProperty.Create("IsStop", typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsStartStopProperty = BindableProperty.Create("IsStartStop", typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty DisposeProperty = BindableProperty.Create("Dispose", typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Portrait until set; no code in this class changes it.
        /// </summary>
        public static readonly BindableProperty LastOrientationProperty = BindableProperty.Create(nameof(LastOrientation), typeof(DeviceRealOrientation), typeof(VideoGridPlayer), DeviceRealOrientation.Portrait,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// NeedTransform and CenterVideo default to true, unlike the other bool properties, which
        /// default to false.
        /// </summary>
        public static readonly BindableProperty NeedTransformProperty = BindableProperty.Create(nameof(NeedTransform), typeof(bool), typeof(VideoGridPlayer), true,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty CenterVideoProperty = BindableProperty.Create(nameof(CenterVideo), typeof(bool), typeof(VideoGridPlayer), true,
            defaultBindingMode: BindingMode.OneWay);

        public bool AndroidForceAspectFillHeight;
        public bool SetZoomBackground;

        public static readonly BindableProperty IsVideoLibraryProperty = BindableProperty.Create(nameof(IsVideoLibrary), typeof(bool), typeof(VideoGridPlayer), false,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty LastFrameImageSourceProperty = BindableProperty.Create(nameof(LastFrameImageSource), typeof(ImageSource), typeof(VideoGridPlayer), null,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty SetLastFrameImageSourceProperty = BindableProperty.Create(nameof(SetLastFrameImageSource), typeof(bool), typeof(VideoGridPlayer), null,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty RecalculateDimensionsProperty = BindableProperty.Create(nameof(RecalculateDimensions), typeof(bool), typeof(VideoGridPlayer), null,
            defaultBindingMode: BindingMode.OneWay);

        public string SubtitlesUrl
        {
            get => (string)GetValue(SubtitlesUrlProperty);
            set => SetValue(SubtitlesUrlProperty, value);
        }

        public string Url
        {
            get => (string)GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }

        public int HeightVideo
        {
            get => (int)GetValue(HeightVideoProperty);
            set => SetValue(HeightVideoProperty, value);
        }

        public int WidthVideo
        {
            get => (int)GetValue(WidthVideoProperty);
            set => SetValue(WidthVideoProperty, value);
        }

        public bool Looping
        {
            get => (bool)GetValue(LoopingProperty);
            set => SetValue(LoopingProperty, value);
        }

        public bool HorizontallyFlipped
        {
            get => (bool)GetValue(HorizontallyFlippedProperty);
            set => SetValue(HorizontallyFlippedProperty, value);
        }

        public bool PreloadVideo
        {
            get => (bool)GetValue(PreloadVideoProperty);
            set => SetValue(PreloadVideoProperty, value);
        }

        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            // Assigning here stores the value and then recomputes IsLoading; see UpdateIsLoading
            // for the combinations.
            set
            {
                SetValue(IsPlayingProperty, value);
                UpdateIsLoading();
            }
        }

        public bool IsMuted
        {
            get => (bool)GetValue(IsMutedProperty);
            set => SetValue(IsMutedProperty, value);
        }

        public bool IsAllMuted
        {
            get => (bool)GetValue(IsAllMutedProperty);
            set => SetValue(IsAllMutedProperty, value);
        }

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            internal set => SetValue(IsLoadingPropertyKey, value);
        }

        public bool HasBeenInitiated
        {
            get => (bool)GetValue(HasBeenInitiatedProperty);
            // Same pattern as IsPlaying: store, then recompute IsLoading, so HasBeenInitiated and
            // IsPlaying together always decide IsLoading when set through these setters.
            set
            {
                SetValue(HasBeenInitiatedProperty, value);
                UpdateIsLoading();
            }
        }

        public DeviceRealOrientation LastOrientation
        {
            get => (DeviceRealOrientation)GetValue(LastOrientationProperty);
            set => SetValue(LastOrientationProperty, value);
        }

        public bool NeedTransform
        {
            get => (bool)GetValue(NeedTransformProperty);
            set => SetValue(NeedTransformProperty, value);
        }

        public bool CenterVideo
        {
            get => (bool)GetValue(CenterVideoProperty);
            set => SetValue(CenterVideoProperty, value);
        }

        public bool IsVideoLibrary
        {
            get => (bool)GetValue(IsVideoLibraryProperty);
            set => SetValue(IsVideoLibraryProperty, value);
        }

        public ImageSource LastFrameImageSource
        {
            get => (ImageSource)GetValue(LastFrameImageSourceProperty);
            set => SetValue(LastFrameImageSourceProperty, value);
        }

        public bool SetLastFrameImageSource
        {
            get => (bool)GetValue(SetLastFrameImageSourceProperty);
            set => SetValue(SetLastFrameImageSourceProperty, value);
        }

        public bool RecalculateDimensions
        {
            get => (bool)GetValue(RecalculateDimensionsProperty);
            set => SetValue(RecalculateDimensionsProperty, value);
        }

        /// <summary>
        /// Each instance gets its own command objects, stored in the bindable command properties so
        /// XAML or a view model can reach them; the two mute commands take a bool parameter.
        /// </summary>
        public VideoGridPlayer()
        {
            StartVideoCommand = new Command(StartVideo);
            StopVideoCommand = new Command(StopVideo);
            StartStopVideoCommand = new Command(StartStopVideo);
            MuteVideoCommand = new Command<bool>(SetIndividualMuteState);
            MuteAllVideoCommand = new Command<bool>(MuteAllVideo);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
        }

        #endregion Properties

        #region Binding Commands

        /// <summary>
        /// The five command properties are null by default and are filled by the constructor.
        /// </summary>
        public static readonly BindableProperty StartVideoCommandProperty = BindableProperty.Create(nameof(StartVideoCommand), typeof(ICommand), typeof(VideoGridPlayer), null,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty StopVideoCommandProperty = BindableProperty.Create(nameof(StopVideoCommand), typeof(ICommand), typeof(VideoGridPlayer), null,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty StartStopVideoCommandProperty = BindableProperty.Create(nameof(StartStopVideoCommand), typeof(ICommand), typeof(VideoGridPlayer), null,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty MuteVideoCommandProperty = BindableProperty.Create(nameof(MuteVideoCommand), typeof(ICommand), typeof(VideoGridPlayer), null,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty MuteAllVideoCommandProperty = BindableProperty.Create(nameof(MuteAllVideoCommand), typeof(ICommand), typeof(VideoGridPlayer), null,
            defaultBindingMode: BindingMode.TwoWay);

        public ICommand StartVideoCommand
        {
            get => (ICommand)GetValue(StartVideoCommandProperty);
            set => SetValue(StartVideoCommandProperty, value);
        }

        public ICommand StopVideoCommand
        {
            get => (ICommand)GetValue(StopVideoCommandProperty);
            set => SetValue(StopVideoCommandProperty, value);
        }

        public ICommand StartStopVideoCommand
        {
            get => (ICommand)GetValue(StartStopVideoCommandProperty);
            set => SetValue(StartStopVideoCommandProperty, value);
        }

        public ICommand MuteVideoCommand
        {
            get => (ICommand)GetValue(MuteVideoCommandProperty);
            set => SetValue(MuteVideoCommandProperty, value);
        }

        public ICommand MuteAllVideoCommand
        {
            get => (ICommand)GetValue(MuteAllVideoCommandProperty);
            set => SetValue(MuteAllVideoCommandProperty, value);
        }

        #endregion Binding Commands

        #region Commands

        /// <summary>
        /// Changes no value: raising PropertyChanged for "IsStart" is itself the request, so two
        /// calls raise two notifications.
        /// </summary>
        public void StartVideo()
        {
            OnPropertyChanged(IsStartProperty.PropertyName);
        }

        public void StopVideo()
        {
            OnPropertyChanged(IsStopProperty.PropertyName);
        }

        public void StartStopVideo()
        {
            OnPropertyChanged(IsStartStopProperty.PropertyName);
        }

        /// <summary>
        /// SetValue raises nothing when the value is unchanged, so an equal request is announced by
        /// hand to make listeners reapply it. Example: IsMuted false and isMuted false gives a
        /// manual "IsMuted" notification; isMuted true sets IsMuted and the property system raises
        /// the change.
        /// </summary>
        public void SetIndividualMuteState(bool isMuted)
        {
            if (IsMuted == isMuted)
            {
                OnPropertyChanged(IsMutedProperty.PropertyName);
            }
            else
            {
                IsMuted = isMuted;
            }
        }

        /// <summary>
        /// Unlike SetIndividualMuteState, repeating the current value here raises no notification,
        /// because SetValue skips unchanged values; the parameter is the mute flag itself.
        /// </summary>
        public void MuteAllVideo(bool sender)
        {
            IsAllMuted = sender;
        }

        /// <summary>
        /// The Dispose notification goes out first, then HasBeenInitiated is cleared, which
        /// recomputes IsLoading; if IsPlaying is still true at that point, IsLoading becomes true.
        /// </summary>
        public void ForceDispose()
        {
            OnPropertyChanged(DisposeProperty.PropertyName);
            HasBeenInitiated = false;
        }

        /// <summary>
        /// VideoIsPlaying, VideoHasBeenInitied and VideoIsStopped are the report-back calls; each
        /// goes through a CLR setter, so IsLoading is refreshed too.
        /// </summary>
        public void VideoIsPlaying()
        {
            IsPlaying = true;
        }

        /// <summary>
        /// Setting HasBeenInitiated to true always makes IsLoading false, whatever IsPlaying is.
        /// </summary>
        public void VideoHasBeenInitied()
        {
            HasBeenInitiated = true;
        }
        public void VideoIsStopped()
        {
            IsPlaying = false;
        }

        public void UrlLoaded()
        {
            OnUrlLoad?.Invoke(this, EventArgs.Empty);
        }

        #endregion Commands

        #region Private

        /// <summary>
        /// IsLoading is true only when playing has been asked for and initialisation has not
        /// happened. Example: IsPlaying true with HasBeenInitiated false gives true; after
        /// VideoHasBeenInitied it is false; IsPlaying false gives false in both cases.
        /// </summary>
        private void UpdateIsLoading()
        {
            IsLoading = !HasBeenInitiated && IsPlaying;
        }

        #endregion Private
    }
}
