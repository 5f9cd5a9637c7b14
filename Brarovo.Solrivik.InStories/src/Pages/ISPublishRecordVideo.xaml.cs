/*
 * Runs a video capture page that switches between a portrait and a landscape control layout as the
 * device turns, and shows the navigation bar's Next action once a video is saved. The constructor
 * places the grids in the relative layout and links both record buttons to one recorder control.
 * OnAppearing resets the buttons, drops an earlier photo page from the stack, resumes the live
 * camera, applies the current orientation and subscribes to orientation and recorder events.
 * OnDisappearing switches the torch off and detaches the orientation, save and delete handlers.
 * While recording, orientation events are ignored.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.ContentViews;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISPublishRecordVideo : ISPublishRecordVideoXaml
    {
        /// <summary>
        /// Rebuilt on each OnAppearing; the save and delete handlers flip its right icon and
        /// reapply it to the bar.
        /// </summary>
        private NavigationBarConfiguration navigationBarConfiguration;
        /// <summary>
        /// Last orientation other than Undefined passed to CheckOrientation, mirrored into the
        /// recorder control.
        /// </summary>
        private DeviceRealOrientation lastOrientation;
        /// <summary>
        /// Set by the recorder's start event and cleared on save or failure; while true,
        /// OnOrientationChanged leaves the layout alone.
        /// </summary>
        private bool isRecording;

        public ISPublishRecordVideo()
        {
            this.InitializeComponent();
            // Portrait bottom grid starts at y = width and fills the remaining height, leaving a
            // square above it; a 400 x 700 parent gives a grid at y 400, sized 400 x 300.
            this.RelativeLayout.Children.Add(this.BottomGrid, Constraint.Constant(0), Constraint.RelativeToParent(parent => parent.Width), Constraint.RelativeToParent(parent => parent.Width), Constraint.RelativeToParent(parent => parent.Height - parent.Width));
            // Landscape bottom bar is a fixed 155-high strip along the bottom edge.
            this.RelativeLayout.Children.Add(this.BottomGridLandscape, Constraint.Constant(0), Constraint.RelativeToParent(parent => parent.Height - 155), Constraint.RelativeToParent(parent => parent.Width), Constraint.Constant(155));

            // Side columns are 100 wide and end 155 above the bottom so they sit beside the
            // landscape bar; this one is at x 0, the next at width minus 100.
            this.RelativeLayout.Children.Add(this.OptionsGridLandscapeRight, Constraint.Constant(0), Constraint.Constant(0), Constraint.Constant(100), Constraint.RelativeToParent(parent => parent.Height - 155));
            this.RelativeLayout.Children.Add(this.OptionsGridLandscapeLeft, Constraint.RelativeToParent(parent => parent.Width - 100), Constraint.Constant(0), Constraint.Constant(100), Constraint.RelativeToParent(parent => parent.Height - 155));

            // Both buttons drive the same recorder, so either layout controls the same recording.
            this.VideoButton.VideoRecorderView = this.VideoRecorderControl;
            this.VideoButtonLandscape.VideoRecorderView = this.VideoRecorderControl;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A fresh configuration starts with Next hidden, whatever the previous visit left.
            this.navigationBarConfiguration = GetNavigationBarConfiguration();
            this.navigationBarConfiguration.Configure(this.NavigationBar);
            this.VideoRecorderControl.OnVideoSaved += this.VideoRecorderOnVideoSaved;
            this.VideoRecorderControl.OnVideoDeleted += this.VideoRecorderOnOnVideoDeleted;
            this.VideoButton.Reset();
            this.VideoButtonLandscape.Reset();
            
            // Removes the most recent photo-choosing or photo-taking page so Back does not return
            // to it.
            var pagetoremove = Navigation.NavigationStack.LastOrDefault(x => x is ISPublishChoosePhotoPage || x is ISPublishTakePhotoPage);
            if (pagetoremove != null)
            {
                this.BindingContext.Navigation.RemovePage(pagetoremove);
            }

			this.VideoRecorderControl.ContinueLiveCamera();
            // Starts from Portrait with all landscape grids hidden before the real orientation is
            // applied.
            lastOrientation = DeviceRealOrientation.Portrait;
            this.BottomGridLandscape.IsVisible = false;
            this.OptionsGridLandscapeLeft.IsVisible = false;
            this.OptionsGridLandscapeRight.IsVisible = false;

			// Applies the layout for the current orientation once, then listens for later changes.
			this.CheckOrientation(DeviceOrientationService.GetRealOrientation());
            DeviceOrientationService.OrientationEvent += OnOrientationChanged;
            DeviceOrientationService.Start();

            // FinishRecording is attached to both failure and save, so either one ends the
            // recording lock.
            this.isRecording = false;
            this.VideoRecorderControl.OnStartRecord += StartRecording;
            this.VideoRecorderControl.OnRecordVideoFailed += FinishRecording;
            this.VideoRecorderControl.OnVideoSaved += FinishRecording;
        }

        /// <summary>
        /// Clears the lock and reapplies the orientation read now, catching up on turns ignored
        /// during recording.
        /// </summary>
        private void FinishRecording(object sender, EventArgs empty)
        {
            isRecording = false;
            CheckOrientation(DeviceOrientationService.GetRealOrientation());
        }

        private void StartRecording(object sender, EventArgs empty)
        {
            isRecording = true;
        }

        private void OnOrientationChanged(object sender, DeviceRealOrientation deviceRealOrientation)
        {
            if (isRecording)
            {
                return;
            }

            CheckOrientation(deviceRealOrientation);
        }

        /// <summary>
        /// LandscapeLeft and LandscapeRight choose the landscape layout with a side column per
        /// side, Portrait the portrait layout; other values leave the layout as it is.
        /// </summary>
        private void CheckOrientation(DeviceRealOrientation orientation)
        {
            switch (orientation)
            {
                case DeviceRealOrientation.LandscapeLeft: SetupLandscape(true);
                    break;
                case DeviceRealOrientation.LandscapeRight: SetupLandscape(false);

                    break;
                case DeviceRealOrientation.Portrait: SetupPortrait();
                    break;
            }
            if (orientation == DeviceRealOrientation.LandscapeRight)
            {
                SetupLandscape(false);
            }
         

            // Undefined is not stored, so the recorder keeps the last known orientation.
            if (orientation != DeviceRealOrientation.Undefined)
            {
                this.lastOrientation = orientation;
                this.VideoRecorderControl.LastDeviceOrientation = this.lastOrientation;
            }
        }

        /// <summary>
        /// isLeft true shows OptionsGridLandscapeRight at x 0; false shows OptionsGridLandscapeLeft
        /// at width minus 100. Rotate and flash grids are hidden here.
        /// </summary>
        private void SetupLandscape(bool isLeft)
        {
            // TorchSwitchCommand runs only when TorchOn is true, so a layout change ends with the
            // torch off.
            if (VideoRecorderControl.TorchOn)
            {
                this.VideoRecorderControl.TorchSwitchCommand.Execute(null);
            }

            this.BottomGrid.IsVisible = false;
            this.BottomGridLandscape.IsVisible = true;
            this.RotateGrid.IsVisible = false;
            this.FlashGrid.IsVisible = false;

            if (isLeft)
            {
                this.OptionsGridLandscapeLeft.IsVisible = false;
                this.OptionsGridLandscapeRight.IsVisible = true;
            }
            else
            {
                this.OptionsGridLandscapeLeft.IsVisible = true;
                this.OptionsGridLandscapeRight.IsVisible = false;
            }
        }

        /// <summary>
        /// Restores the bottom, rotate and flash grids and hides both side columns, switching the
        /// torch off first as the landscape setup does.
        /// </summary>
        private void SetupPortrait()
        {
            if (VideoRecorderControl.TorchOn)
            {
                this.VideoRecorderControl.TorchSwitchCommand.Execute(null);
            }

            this.BottomGrid.IsVisible = true;
            this.BottomGridLandscape.IsVisible = false;
            this.RotateGrid.IsVisible = true;
            this.FlashGrid.IsVisible = true;

            this.OptionsGridLandscapeLeft.IsVisible = false;
            this.OptionsGridLandscapeRight.IsVisible = false;
        }

        protected override void OnDisappearing()
        {

            // Torch is switched off before the page leaves.
            if (VideoRecorderControl.TorchOn)
            {
                this.VideoRecorderControl.TorchSwitchCommand.Execute(null);
            }
            this.VideoRecorderControl.OnVideoSaved -= this.VideoRecorderOnVideoSaved;
            this.VideoRecorderControl.OnVideoDeleted -= this.VideoRecorderOnOnVideoDeleted;
            this.VideoButton.Reset();
            this.VideoButtonLandscape.Reset();
            if (VideoRecorderControl.TorchOn)
            {
                this.VideoRecorderControl.TorchSwitchCommand.Execute(null);
            }
            DeviceOrientationService.OrientationEvent -= OnOrientationChanged;
            // Stopped after the handler is detached, so no layout updates reach the page once it
            // is gone.
            DeviceOrientationService.Stop();
            base.OnDisappearing();
        }

        /// <summary>
        /// Back on the left, Next on the right; Next starts hidden and its command starts
        /// navigation to the comment page without awaiting it.
        /// </summary>
        private NavigationBarConfiguration GetNavigationBarConfiguration() => new NavigationBarConfiguration(Brarovo.Solrivik.InStories.ContentViews.InStoriesNavigationBar.NavigationAction.Back, Brarovo.Solrivik.InStories.ContentViews.InStoriesNavigationBar.NavigationAction.Next, Brarovo.Solrivik.InStories.ContentViews.InStoriesNavigationBar.NavigationAction.None, Brarovo.Solrivik.InStories.ContentViews.InStoriesNavigationBar.NavigationAction.None)
        {
            Title = TextResources.is_choose_photo_video,
            RightIconIsVisible = false,
            LineIsVisible = false,
            RightCommand = new Command(() => this.BindingContext.NavigateToPublishCommentPhotoPageAsync().ConfigureAwait(false)),
        };

        private void UpdateNavigationBar() => this.navigationBarConfiguration.Configure(this.NavigationBar);

        /// <summary>
        /// A saved video reveals Next and pushes the change to the bar.
        /// </summary>
        private void VideoRecorderOnVideoSaved(object sender, EventArgs eventArgs)
        {
            this.navigationBarConfiguration.RightIconIsVisible = true;
            this.UpdateNavigationBar();
        }

        /// <summary>
        /// Deleting hides Next again, so its visibility follows the latest save or delete event.
        /// </summary>
        private void VideoRecorderOnOnVideoDeleted(object sender, EventArgs eventArgs)
        {
            this.navigationBarConfiguration.RightIconIsVisible = false;
            this.UpdateNavigationBar();
        }
    }
}
