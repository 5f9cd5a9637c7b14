/*
 * Drives video recording through messages and events instead of direct calls. The start, stop and
 * remove commands each send a MessagingCenter message with the view as sender and one of the three
 * name constants, and any subscriber to that name does the work. Results come back through the
 * public methods ending in Event, which update VideoData where relevant and then raise the
 * matching C# event. That order lets handlers read the bound property already changed.
 */
using System;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class VideoRecorderView : CameraView
    {
        public event EventHandler OnStartRecord;
        public event EventHandler OnVideoSaved;
        public event EventHandler OnRecordVideoFailed;
        public event EventHandler OnVideoDeleted;

        public static readonly BindableProperty VideoDataProperty =
            BindableProperty.Create("VideoData", typeof(VideoData), typeof(VideoRecorderView), null);

        public static readonly BindableProperty MaxRecordedMillisecondsTimeProperty =
            BindableProperty.Create("MaxRecordedMillisecondsTime", typeof(int), typeof(VideoRecorderView), 5000);

        public static readonly BindableProperty TorchOnProperty =
            BindableProperty.Create("TorchOn", typeof(bool), typeof(VideoRecorderView), false);

        public bool SavedVideo { get; set; } = true;

        public VideoData VideoData
        {
            get => (VideoData)GetValue(VideoDataProperty);
            set => SetValue(VideoDataProperty, value);
        }

        public int MaxRecordedMillisecondsTime
        {
            get => (int)GetValue(MaxRecordedMillisecondsTimeProperty);
            set => SetValue(MaxRecordedMillisecondsTimeProperty, value);
        }

        public bool TorchOn
        {
            get => (bool)GetValue(TorchOnProperty);
            set => SetValue(TorchOnProperty, value);
        }

        /// <summary>
        /// Each read of these command properties builds a new Command instance.
        /// </summary>
        public ICommand StartRecordCommand => new Command(StartRecord);

        public ICommand StopRecordCommand => new Command(StopRecord);

        public ICommand RemoveRecordedCommand => new Command(RemoveRecord);

        /// <summary>
        /// Flips the bound TorchOn value, for example from its default false to true on first use.
        /// </summary>
        public ICommand TorchSwitchCommand => new Command(() => this.TorchOn = !this.TorchOn);

        private void StartRecord()
        {
            Xamarin.Forms.MessagingCenter.Send(this, START_RECORD_VIDEO_EVENT);
        }

        private void StopRecord()
        {
            Xamarin.Forms.MessagingCenter.Send<VideoRecorderView>(this, STOP_RECORD_VIDEO_EVENT);
        }

        private void RemoveRecord()
        {
            MessagingCenter.Send(this, REMOVE_RECORDED_VIDEO_EVENT);
        }

        public void StartRecordEvent()
        {
            OnStartRecord?.Invoke(this, EventArgs.Empty);
        }

        public void RecordVideoFailedEvent()
        {
            OnRecordVideoFailed?.Invoke(this, EventArgs.Empty);
        }

        public void VideoSavedEvent(VideoData videoData)
        {
            // Set before OnVideoSaved is raised so handlers can read the new data from the sender.
            this.VideoData = videoData;

            OnVideoSaved?.Invoke(this, EventArgs.Empty);

        }

        public void VideoDeletedEvent()
        {
            // Cleared before OnVideoDeleted is raised so handlers already see no video.
            this.VideoData = null;

            OnVideoDeleted?.Invoke(this, EventArgs.Empty);
        }

        public const string START_RECORD_VIDEO_EVENT = "StartRecordVideoEvent";
        public const string STOP_RECORD_VIDEO_EVENT = "StopRecordVideoEvent";
        public const string REMOVE_RECORDED_VIDEO_EVENT = "RemoveRecordedVideoEvent";
    }

    /// <summary>
    /// Carries a video's file path, thumbnail bytes, whether it needs a horizontal flip and its
    /// last orientation; IsVideoLibrary defaults to false.
    /// </summary>
    public class VideoData
    {
        public string Path { get; set; }

        public byte[] Thumbnail { get; set; }

        public bool NeedHorizontallyFlipped { get; set; }

        public DeviceRealOrientation LastOrientation { get; set; }

        public bool IsVideoLibrary { get; set; } = false;
    }
}
