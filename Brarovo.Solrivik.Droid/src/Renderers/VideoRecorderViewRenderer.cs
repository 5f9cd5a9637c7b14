/*
 * Extends the camera renderer with video recording through an Android MediaRecorder that uses the
 * CameraHandler's camera. The forms VideoRecorderView sends start, stop and remove messages. Start
 * and stop run as tasks that are not awaited and are serialized by a one-slot semaphore. The
 * camera is unlocked for the recorder on start and locked again after a stop or a failed start.
 * The preview size and the recording profile both come from the tallest camcorder profile at most
 * 1080 pixels high. Every recording is written to one fixed cache file, which stop reads for a
 * thumbnail and remove deletes.
 */
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.Media;
using Android.Provider;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Droid.Extensions;
using Brarovo.Solrivik.Droid.Renderers;
using System;
using System.IO;
using Android.Graphics;
using System.Threading.Tasks;
using System.Threading;
using Xamarin.Forms;
using System.Linq;
using Brarovo.Solrivik.Droid.Utils;
using Xamarin.Forms.Platform.Android;
using CameraView = Brarovo.Solrivik.Comun.Controls.CameraView;
using VideoRecorderView = Brarovo.Solrivik.Comun.Controls.VideoRecorderView;
using VideoData = Brarovo.Solrivik.Comun.Controls.VideoData;
using Android.Util;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class VideoRecorderViewRenderer : CameraViewRenderer
    {
        /// <summary>
        /// Caps both the preview size and the recording profile, so preview and recording use the
        /// same frame size.
        /// </summary>
        private const int MAX_VIDEO_FRAME_HEIGHT = 1080;

        private VideoRecorderView videoRecorderView;
        private MediaRecorder mediaRecorder;

        private readonly Logger log = LoggerFactory.GetLogger(typeof(VideoRecorderViewRenderer));
        private readonly IPlatformService platformService = DependencyService.Get<IPlatformService>();
        private readonly IStorageService storageService = DependencyService.Get<IStorageService>();
        private readonly IDeviceOrientationService orientationService = DependencyService.Get<IDeviceOrientationService>();
        /// <summary>
        /// Has one slot, taken by both start and stop, so their recorder calls never overlap.
        /// </summary>
        private readonly SemaphoreSlim startStopRecordSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Runs after the base method even when the base returned early, so these subscriptions and
        /// the preview size are applied on every new element.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                UnSuscribeToEvents();
            }

            if (e.NewElement != null)
            {
                videoRecorderView = (VideoRecorderView)e.NewElement;
                SuscribeToEvents();
                // Sets the preview size right after the base builds the view, ahead of the surface
                // callback that opens the camera.
                SetPreviewCameraSize(CameraHandler.Instance().CameraType);
            }
        }

        void SuscribeToEvents()
        {
            MessagingCenter.Subscribe<VideoRecorderView>(this, "RemoveRecordedVideoEvent", sender => RemoveRecordedVideoHandler(sender));
            MessagingCenter.Subscribe<VideoRecorderView>(this, "StopRecordVideoEvent", cropperView => StopRecordVideoHandler(cropperView));
            MessagingCenter.Subscribe<VideoRecorderView>(this, "StartRecordVideoEvent", cropperView => StartRecordVideo(cropperView));
        }

        /// <summary>
        /// Removes only this class's three messages. The base class's subscriptions are removed by
        /// its own private method during base.Dispose.
        /// </summary>
        void UnSuscribeToEvents()
        {
            MessagingCenter.Unsubscribe<VideoRecorderView>(this, "RemoveRecordedVideoEvent");
            MessagingCenter.Unsubscribe<VideoRecorderView>(this, "StopRecordVideoEvent");
            MessagingCenter.Unsubscribe<VideoRecorderView>(this, "StartRecordVideoEvent");
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // A TorchOn change is pushed to the camera parameters at once.
            if (e.PropertyName == VideoRecorderView.TorchOnProperty.PropertyName)
            {
                SetTorch();
            }
        }

        protected override void SwitchCameraButtonTapped(CameraView obj)
        {
            // Computes the target facing the same way the base does, so the preview size matches
            // the camera about to open. The torch is then reapplied to the newly opened camera.
            CameraFacing cameraType = CameraHandler.Instance().CameraType == CameraFacing.Front ? CameraFacing.Back : CameraFacing.Front;
            SetPreviewCameraSize(cameraType);
            base.SwitchCameraButtonTapped(obj);
            SetTorch();
        }

        /// <summary>
        /// Uses the same cover fit as the base: a 1920x1080 frame in a 1080x1920 view keeps width
        /// 1080 and gets height 1920.
        /// </summary>
        protected override void UpdateSizeOfTextureView(int width, int height)
        {
            var w = Math.Max(width, height);
            var h = Math.Min(width, height);
            var ratioPhoto = w / (double)h;

            var ratioView = Height / (double)Width;

            int newWidth = Width;
            int newHeight = Height;

            if (ratioView <= ratioPhoto)
            {
                var factor = Width / (double)h;
                var newH = factor * w;

                newHeight = (int)newH;
            }
            else
            {
                var factor = Height / (double)w;
                var newW = factor * h;

                newWidth = (int)newW;
            }

            TextureView.Layout(0, 0, newWidth, newHeight);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes, releases the recorder, then lets the base unsubscribe its own
            // messages. An ObjectDisposedException from the recorder is ignored.
            UnSuscribeToEvents();
            try
            {
                mediaRecorder?.Release();
                mediaRecorder?.Dispose();
            }
            catch (ObjectDisposedException)
            {

            }
            base.Dispose(disposing);
        }

        void RemoveRecordedVideoHandler(VideoRecorderView cropperView)
        {
            RemoveVideoRecorded();
        }

        void StopRecordVideoHandler(VideoRecorderView cropperView)
        {
            // The task is not awaited; StopRecordAsync handles its own errors.
            StopRecordAsync().ConfigureAwait(false);
        }

        void StartRecordVideo(VideoRecorderView cropperView)
        {
            StartRecordAsync().ConfigureAwait(false);
        }
        private async Task StartRecordAsync()
        {
            // A start that arrives while a start or stop holds the slot is dropped rather than
            // queued. The early return happens before try, so nothing is released.
            if (startStopRecordSemaphore.CurrentCount == 0)
            {
                return;
            }

            try
            {
                await startStopRecordSemaphore.WaitAsync();
                // The camera is unlocked so MediaRecorder can use it. The recorder is then
                // configured, prepared and started, in that order.
                CameraHandler.Instance().Camera?.Unlock();
                PrepareMediaRecorder();
                mediaRecorder.Prepare();
                mediaRecorder.Start();
                // Waits 700 ms before telling the view that recording began. The slot is held
                // during this wait, so a stop waits too.
                await Task.Delay(700);
                videoRecorderView.StartRecordEvent();
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                // On failure the recorder is reset and the camera relocked so the preview can
                // continue.
                mediaRecorder?.Reset();
                CameraHandler.Instance().Camera?.Lock();
                videoRecorderView.RecordVideoFailedEvent();
            }
            finally
            {
                startStopRecordSemaphore.Release();
            }
        }

        private async Task StopRecordAsync()
        {
            var saveCompleted = true;

            try
            {
                // Unlike start, stop waits for an ongoing start to finish instead of being
                // skipped.
                await startStopRecordSemaphore.WaitAsync();
                mediaRecorder.Stop();
            }
            catch (Exception ex)
            {
                saveCompleted = false;
                log.WriteLine(ex);
            }
            finally
            {
                // The recorder is reset and the camera relocked whether or not Stop succeeded.
                startStopRecordSemaphore.Release();
                mediaRecorder?.Reset();
                CameraHandler.Instance().Camera?.Lock();
            }

            if (saveCompleted)
            {
                // This is the same fixed path the recorder wrote to.
                var path = GetVideoPath();

                // Front-camera recordings are marked for horizontal flipping.
                var thumbnailBitmap = ThumbnailUtils.CreateVideoThumbnail(path, ThumbnailKind.MiniKind);

                var data = new VideoData()
                {
                    Path = path,
                    Thumbnail = thumbnailBitmap.ToByteArray(100, true),
                    NeedHorizontallyFlipped = CameraHandler.Instance().CameraType == CameraFacing.Front,
                    LastOrientation = videoRecorderView.LastDeviceOrientation
                };

                // The preview stays stopped after a save; RemoveVideoRecorded restarts it.
                CameraHandler.Instance().StopCameraPreviewBackground();

                videoRecorderView.VideoSavedEvent(data);
            }
            else
            {
                CameraHandler.Instance().StartCameraPreviewBackground();
                videoRecorderView.RecordVideoFailedEvent();
            }
        }

        /// <summary>
        /// Restarts the preview, deletes the fixed file and tells the view.
        /// </summary>
        private void RemoveVideoRecorded()
        {
            CameraHandler.Instance().StartCameraPreviewBackground();
            storageService.RemoveFile(GetVideoPath());
            videoRecorderView.VideoDeletedEvent();
        }

        private void PrepareMediaRecorder()
        {
            // Created once and reused; the Reset calls after each stop or failure return it to its
            // initial state for reconfiguring.
            if (mediaRecorder == null)
            {
                mediaRecorder = new MediaRecorder();
            }

            // The audio and video sources must be set before SetProfile, and the profile before
            // the duration and output file.
            mediaRecorder.SetCamera(CameraHandler.Instance().Camera);
            mediaRecorder.SetAudioSource(AudioSource.Mic);
            mediaRecorder.SetVideoSource(VideoSource.Camera);

            // Orientation is read from the device orientation at the moment recording starts.
            var cameraOrientation = GetCameraOrientation(CameraHandler.Instance().CameraType);
            mediaRecorder.SetOrientationHint(cameraOrientation);

            var videoProfile = GetVideoProfile(CameraHandler.Instance().GetCameraId(), MAX_VIDEO_FRAME_HEIGHT);

            mediaRecorder.SetProfile(videoProfile);
            // The limit is in milliseconds, taken from the view.
            mediaRecorder.SetMaxDuration(videoRecorderView.MaxRecordedMillisecondsTime);
            mediaRecorder.SetOutputFile(GetVideoPath());
        }

        private void SetTorch()
        {
            try
            {
                var parameters = CameraHandler.Instance().Camera?.GetParameters();

                if (parameters != null)
                {
                    // These are the Camera.Parameters flash modes for a steady light and for off.
                    parameters.FlashMode = videoRecorderView.TorchOn ? "torch" : "off";
                    CameraHandler.Instance().Camera?.SetParameters(parameters);
                }

            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private string GetVideoPath()
        {
            // A fixed file name means each recording replaces the previous one at the same path.
            var path = System.IO.Path.Combine(platformService.GetVideoCachePath(), "videorecorded.mp4");
            return path;
        }

        private void SetPreviewCameraSize(CameraFacing cameraType)
        {
            // The facing value is used as the camera id when the profile is looked up.
            var profile = GetVideoProfile((int)cameraType, MAX_VIDEO_FRAME_HEIGHT);
            PreviewCameraSize = new Xamarin.Forms.Size(profile.VideoFrameWidth, profile.VideoFrameHeight);
        }

        private int GetCameraOrientation(CameraFacing cameraType)
        {
            // A front camera in landscape uses (base - 90 + 360) % 360, so base 90 gives 0. Every
            // other case uses (base + 90) % 360, so base 0 gives 90 and base 270 gives 0.
            var baseOrientation = orientationService.GetDegrees(videoRecorderView.LastDeviceOrientation);
            var mirrorOrientation = (cameraType == CameraFacing.Front &&
                (videoRecorderView.LastDeviceOrientation == DeviceRealOrientation.LandscapeLeft
                    || videoRecorderView.LastDeviceOrientation == DeviceRealOrientation.LandscapeRight)) ? (baseOrientation - 90 + 360) % 360 : (baseOrientation + 90) % 360;

            return mirrorOrientation;
        }

        private Android.Media.CamcorderProfile GetVideoProfile(int cameraId, int maxHeight)
        {
            // Keeps every supported quality whose frame height is at most maxHeight and returns
            // the tallest. For supported heights 480, 720, 1080 and 2160 with a cap of 1080, the
            // 1080 profile wins. It returns null when no profile qualifies.
            return Enum.GetValues(typeof(CamcorderQuality)).Cast<CamcorderQuality>()
                .Where(quality => CamcorderProfile.HasProfile(cameraId, quality))
                .Select(quality => CamcorderProfile.Get(cameraId, quality))
                .Where(p => p.VideoFrameHeight <= maxHeight)
                .OrderByDescending(p => p.VideoFrameHeight)
                .FirstOrDefault();
        }
    }
}
