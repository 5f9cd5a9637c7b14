/*
 * Drives a video recorder from one tappable image through three states: Ready, Recording and
 * Recorded. A tap sends the command for the current state to the attached VideoRecorderView. The
 * recorder's saved, failed and deleted events then move the button to its next state, and the
 * image shows the action the next tap will take. Taps do nothing until a recorder is attached.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// The record button of the video page: a first tap starts recording with its recorder, a
    /// second one stops it; once a video is saved a tap removes it, to record again.
    /// </summary>
    public class RecordVideoButton : ContentView
    {
        private enum RecordState
        {
            Ready,
            Recording,
            Recorded
        }

        private readonly Image image;
        private VideoRecorderView videoRecorderView;
        private RecordState state;

        public VideoRecorderView VideoRecorderView
        {
            get => videoRecorderView;
            // The handlers are removed from the previous recorder first, so an old recorder's
            // events can no longer change this button's state. Assigning null only detaches.
            set
            {
                if (videoRecorderView != null)
                {
                    videoRecorderView.OnVideoSaved -= OnVideoSaved;
                    videoRecorderView.OnRecordVideoFailed -= OnVideoFailed;
                    videoRecorderView.OnVideoDeleted -= OnVideoDeleted;
                }

                videoRecorderView = value;

                if (videoRecorderView != null)
                {
                    videoRecorderView.OnVideoSaved += OnVideoSaved;
                    videoRecorderView.OnRecordVideoFailed += OnVideoFailed;
                    videoRecorderView.OnVideoDeleted += OnVideoDeleted;
                }
            }
        }

        public RecordVideoButton()
        {
            image = new Image { HeightRequest = 70, WidthRequest = 70 };
            Content = image;

            var tap = new TapGestureRecognizer();
            tap.Tapped += OnTapped;
            GestureRecognizers.Add(tap);

            Reset();
        }

        public void Reset()
        {
            SetState(RecordState.Ready);
        }

        private void OnTapped(object sender, EventArgs e)
        {
            if (VideoRecorderView == null)
                return;

            switch (state)
            {
                case RecordState.Ready:
                    // The state turns to Recording before the command runs, so the stop icon shows
                    // at once.
                    SetState(RecordState.Recording);
                    VideoRecorderView.StartRecordCommand.Execute(null);
                    break;
                case RecordState.Recording:
                    // Stopping leaves the state as it is: OnVideoSaved later moves it to Recorded,
                    // and OnRecordVideoFailed moves it back to Ready.
                    VideoRecorderView.StopRecordCommand.Execute(null);
                    break;
                case RecordState.Recorded:
                    VideoRecorderView.RemoveRecordedCommand.Execute(null);
                    break;
            }
        }

        private void OnVideoSaved(object sender, EventArgs e) => SetState(RecordState.Recorded);

        private void OnVideoFailed(object sender, EventArgs e) => SetState(RecordState.Ready);

        private void OnVideoDeleted(object sender, EventArgs e) => SetState(RecordState.Ready);

        private void SetState(RecordState newState)
        {
            // The state is stored before the icon is picked. Any state not listed, Ready included,
            // shows the record icon.
            state = newState;
            switch (newState)
            {
                case RecordState.Recording:
                    image.Source = "ic_record_stop.png";
                    break;
                case RecordState.Recorded:
                    image.Source = "ic_trash_white";
                    break;
                default:
                    image.Source = "ic_record_video.png";
                    break;
            }
        }
    }
}
