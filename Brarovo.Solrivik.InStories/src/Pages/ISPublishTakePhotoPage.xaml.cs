/*
 * Runs a photo-capture screen for publishing. It places portrait and landscape control grids in a
 * RelativeLayout, switches between them as the device orientation changes, and opens a filter page
 * for each captured photo. OnAppearing subscribes to the camera and orientation events and
 * OnDisappearing unsubscribes them, so the two must stay paired. The current orientation is kept
 * in lastOrientation and passed to the camera after every check.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
	public partial class ISPublishTakePhotoPage : ISPublishTakePhotoPageXaml
	{
		/// <summary>
		/// Set only in OnDisappearing, and true only on Android; OnAppearing reads it to restart
		/// the camera when the page is shown again.
		/// </summary>
		bool needRestartCamera;
		/// <summary>
		/// Holds the last defined orientation, because Undefined readings never overwrite it.
		/// </summary>
		DeviceRealOrientation lastOrientation;

		Logger log = LoggerFactory.GetLogger(typeof(ISPublishTakePhotoPage));

		public ISPublishTakePhotoPage()
		{
			InitializeComponent();

			// The portrait bottom grid sits at y = width and is height - width tall, which leaves
			// a width-by-width square above it; for example, a 400x700 parent puts the grid at y
			// 400 with a height of 300.
			RelativeLayout.Children.Add(
				BottomGrid,
				Constraint.Constant(0),
				Constraint.RelativeToParent((parent) =>
				{
					return parent.Width;
				}),
				Constraint.RelativeToParent((parent) =>
				{
					return parent.Width;
				}),
				Constraint.RelativeToParent((parent) =>
				{
					return parent.Height - (parent.Width);
				})
			);

			// The landscape bottom grid is a strip 128 high, pinned to the bottom edge and
			// spanning the full width.
			RelativeLayout.Children.Add(
				BottomGridLandscape,
				Constraint.Constant(0),
				Constraint.RelativeToParent((parent) =>
				{
					return parent.Height - 128;
				}),
				Constraint.RelativeToParent((parent) =>
				{
					return parent.Width;
				}),
				Constraint.Constant(128));

			// The right-hand options column is pinned at x 0, while the left-hand one below sits
			// at width - 100; both are 100 wide and height - 120 tall.
			RelativeLayout.Children.Add(
					OptionsGridLandscapeRight,
				Constraint.Constant(0),
				Constraint.Constant(0),
				Constraint.Constant(100),
				Constraint.RelativeToParent((parent) =>
				{
					return parent.Height - 120;
				})
			);
			RelativeLayout.Children.Add(
				OptionsGridLandscapeLeft,
				Constraint.RelativeToParent((parent) =>
				{
					return parent.Width - 100;
				}),
				Constraint.Constant(0),
				Constraint.Constant(100),
				Constraint.RelativeToParent((parent) =>
				{
					return parent.Height - 120;
				})
			);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			Camera.Tapped = false;

			new NavigationBarConfiguration(
				InStoriesNavigationBar.NavigationAction.Back,
				InStoriesNavigationBar.NavigationAction.None,
				InStoriesNavigationBar.NavigationAction.None,
				InStoriesNavigationBar.NavigationAction.None)
			{
				LineIsVisible = false,
				Title = TextResources.is_publish_options_take_photo_title
			}.Configure(NavigationBar);

			Camera.TakePhoto += TakedPhoto;

			if (needRestartCamera)
			{
				Camera.RestartCamera();
			}

			// Drops the most recent choose-photo or record-video page from the stack, so going
			// back from here does not return to it.
			var actualTakePhotoPage = Navigation.NavigationStack.LastOrDefault(x => x is ISPublishChoosePhotoPage || x is ISPublishRecordVideo);

			if (actualTakePhotoPage != null)
				BindingContext.Navigation.RemovePage(actualTakePhotoPage);

			// Resets to Portrait and hides every landscape grid before reading the real
			// orientation, so the first check starts from a known layout.
			lastOrientation = DeviceRealOrientation.Portrait;

			BottomGridLandscape.IsVisible = false;
			OptionsGridLandscapeLeft.IsVisible = false;
			OptionsGridLandscapeRight.IsVisible = false;
			CheckOrientation(DeviceOrientationService.GetRealOrientation());
			DeviceOrientationService.OrientationEvent += OnOrientationChanged;
			DeviceOrientationService.Start();
		}

		void OnOrientationChanged(object sender, DeviceRealOrientation deviceRealOrientation)
		{
			CheckOrientation(deviceRealOrientation);
		}

		void CheckOrientation(DeviceRealOrientation orientation)
		{
			switch (orientation)
			{
				case DeviceRealOrientation.LandscapeLeft:
					SetupLandscape(isLeft: true);
					break;
				case DeviceRealOrientation.LandscapeRight:
					SetupLandscape(isLeft: false);
					break;
				case DeviceRealOrientation.Portrait:
					SetupPortrait();
					break;
			}

			if (orientation == DeviceRealOrientation.LandscapeRight)
			{
				SetupLandscape(isLeft: false);
			}

			// An Undefined reading leaves lastOrientation unchanged, so the camera keeps the
			// previous defined value.
			if (orientation != DeviceRealOrientation.Undefined)
			{
				lastOrientation = orientation;
			}

			Camera.LastDeviceOrientation = lastOrientation;
		}

		void SetupLandscape(bool isLeft)
		{
			BottomGrid.IsVisible = false;
			BottomGridLandscape.IsVisible = true;

			RotateGrid.IsVisible = false;
			CameraGrid.IsVisible = false;
			FlashGrid.IsVisible = false;

			// When the portrait grid is visible, the view model's grid handler is called before
			// the landscape layout is used.
			if (GridPortrait.IsVisible)
				BindingContext.ChangeGridVisibilityHandler();

			// With isLeft true, the column pinned at x 0 is shown; otherwise the column at width -
			// 100 is shown.
			if (isLeft)
			{
				OptionsGridLandscapeLeft.IsVisible = false;
				OptionsGridLandscapeRight.IsVisible = true;
			}
			else
			{
				OptionsGridLandscapeLeft.IsVisible = true;
				OptionsGridLandscapeRight.IsVisible = false;
			}

		}

		void SetupPortrait()
		{
			if (GridLandscape.IsVisible)
				BindingContext.ChangeGridVisibilityLandscapeHandler();

			BottomGrid.IsVisible = true;
			BottomGridLandscape.IsVisible = false;

			RotateGrid.IsVisible = true;
			CameraGrid.IsVisible = true;
			FlashGrid.IsVisible = true;

			OptionsGridLandscapeLeft.IsVisible = false;
			OptionsGridLandscapeRight.IsVisible = false;
		}

		protected override void OnDisappearing()
		{
			// Recorded here so that OnAppearing restarts the camera after the page comes back on
			// Android.
			needRestartCamera = Device.RuntimePlatform == "Android";

			Camera.TakePhoto -= TakedPhoto;
			Camera.Tapped = false;
			DeviceOrientationService.OrientationEvent -= OnOrientationChanged;
			DeviceOrientationService.Stop();
			base.OnDisappearing();
		}

		private void TakedPhoto(object sender, byte[] photo)
		{
			// The returned task is not awaited; any exceptions are caught and logged inside
			// NavigateToFilterPhotoPage.
			NavigateToFilterPhotoPage(photo).ConfigureAwait(false);
		}

		public async Task NavigateToFilterPhotoPage(byte[] photo)
		{
			// A null photo produces no navigation.
			if (photo == null)
				return;
			try
			{
				// The photo bytes go to the filter view model; if the push fails, the error is
				// logged and the user stays on this page.
				var page = new ISPublishFilterPhotoPage
				{
					BindingContext = new ISPublishFilterPhotoViewModel(photo)
				};
				await Navigation.PushAsync(page);
			}
			catch (Exception ex)
			{
				log.WriteLine(ex);
			}
		}
	}
}
