/*
 * Runs a photo-picking screen: a grid of thumbnails sits under a square cropper, tapping a
 * thumbnail makes it the main image, and the navigation bar's Next action crops the current choice
 * and moves on to the filter page. In multi-select mode, each tap first crops the image that was
 * on screen before, keyed by its index in the view model's Images, so earlier crops are kept while
 * the user switches images. The Next button's state is shared between cropper load events and the
 * loading helpers, which swap the right action between Next and Loading. Handlers are attached in
 * OnAppearing and detached in OnDisappearing, which also resets the tapped index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using static Brarovo.Solrivik.InStories.ContentViews.InStoriesNavigationBar;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISPublishChoosePhotoPage : ISPublishChoosePhotoPageXaml
    {
        /// <summary>
        /// Built once per appearance, then changed and re-applied through Configure whenever the
        /// right icon, action or command must change.
        /// </summary>
        private NavigationBarConfiguration navigationBarConfiguration;
        public ICommand NextCommand { get; private set; }
        private ISPublishChoosePhotoViewModel vm;
        /// <summary>
        /// Index into Images of the image shown in the cropper during multi-select. It starts at 0
        /// and is reset to 0 on disappearing, so the first crop in a new visit targets the first
        /// image.
        /// </summary>
        private int lastImageTappedIndex;

        public ISPublishChoosePhotoPage()
        {
            this.InitializeComponent();
            // Places the grid just below a square the width of the parent, with 16 units of left
            // inset and 15 of right. For a 400 by 800 parent, the grid starts at y 401, is 369
            // wide and 399 high.
            this.RelativeLayout.Children.Add(this.FlowListView,
            Constraint.Constant(16),
            Constraint.RelativeToParent((parent) => { return parent.Width + 1; }),
            Constraint.RelativeToParent((parent) => { return parent.Width - 16 - 15; }),
            Constraint.RelativeToParent((parent) => { return parent.Height - parent.Width - 1; }));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The command must exist before the configuration is built, because
            // GetNavigationBarConfiguration copies it into RightCommand. In the other order, the
            // first appearance would put a null command on the bar.
            this.NextCommand = new Command(async () => await OnNextCommandHandlerAsync());
            this.navigationBarConfiguration = this.GetNavigationBarConfiguration();
            this.navigationBarConfiguration.Configure(this.NavigationBar);
            // Row height equals column width, so cells are square. For example, a width of 369
            // with 3 columns gives rows of 123.
            this.FlowListView.RowHeight = Convert.ToInt32(this.FlowListView.Width / this.FlowListView.FlowColumnCount.Value);
            CropperView.OnImageLoad += CropperViewOnImageLoad;
            CropperView.OnImageLoadFailed += CropperViewOnImageLoadFailed;
            this.BindingContext.Init();
            // Takes the most recent capture page, video or photo, off the stack, so going back
            // from here skips it.
            var page = this.Navigation.NavigationStack.LastOrDefault(x => x is ISPublishRecordVideo || x is ISPublishTakePhotoPage);
            if (page != null)
            {
                this.BindingContext.Navigation.RemovePage(page);
            }
        }

        protected override void OnDisappearing()
        {
            this.FlowListView.OnDisappearing();
            CropperView.OnImageLoad -= CropperViewOnImageLoad;
            CropperView.OnImageLoadFailed -= CropperViewOnImageLoadFailed;
            this.lastImageTappedIndex = 0;
            this.BindingContext.Finish();
            base.OnDisappearing();
        }

        /// <summary>
        /// Next is shown only after the cropper has loaded an image and is hidden again if loading
        /// fails.
        /// </summary>
        private void CropperViewOnImageLoad(object sender, EventArgs e)
        {
            this.navigationBarConfiguration.RightIconIsVisible = true;
            this.navigationBarConfiguration.Configure(this.NavigationBar);
        }

        private void CropperViewOnImageLoadFailed(object sender, EventArgs e)
        {
            this.navigationBarConfiguration.RightIconIsVisible = false;
            this.navigationBarConfiguration.Configure(this.NavigationBar);
        }

        private NavigationBarConfiguration GetNavigationBarConfiguration() =>
            new NavigationBarConfiguration(NavigationAction.Back, NavigationAction.Next, NavigationAction.None, NavigationAction.None)
            {
                Title = Comun.Localization.TextResources.is_publish_options_choose_photo_title,
                RightCommand = this.NextCommand,
                RightIconIsVisible = true,
                LineIsVisible = false
            };

        /// <summary>
        /// On Android the crop runs on a thread-pool thread, which is why the helpers it calls post
        /// their UI changes to the main thread. On other platforms it stays on the calling thread
        /// after a 20 ms wait that follows the switch to the loading state.
        /// </summary>
        private async Task OnNextCommandHandlerAsync()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                this.LoadingNavigationBar();
                await Task.Run(() =>
                    {
                        CropImagenAndNavigation().ConfigureAwait(false);
                    });
            }
            else
            {
                this.LoadingNavigationBar();
                await Task.Delay(20);
                CropImagenAndNavigation().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// In multi-select, crops the image on screen with its selected flag and continues only if
        /// CroppedImages then holds entries. In single mode, it crops once and needs CroppedImage
        /// to be non-empty. Each early return puts Next back, and on Android navigation is posted
        /// to the main thread because this runs on a worker there.
        /// </summary>
        private async Task CropImagenAndNavigation()
        {
            if (this.BindingContext.IsMultiSelectActive)
            {
                if (!this.BindingContext.Images.IsNullOrEmpty())
                {
                    ImageLazy currentImage = this.BindingContext.Images[this.lastImageTappedIndex];
                    this.CropperView.CropImage(this.lastImageTappedIndex, currentImage.IsSelected);
                    if (this.BindingContext.CroppedImages.IsNullOrEmpty())
                    {
                        this.StopLoadingNavigationBar();
                        return;
                    }
                }
                else
                {
                    this.StopLoadingNavigationBar();
                    return;
                }
            }
            else
            {
                this.CropperView.CropImage();
                if (this.BindingContext.CroppedImage.IsNullOrEmpty())
                {
                    this.StopLoadingNavigationBar();
                    return;
                }
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.BindingContext.NavigateToFilterPhotoPage();
                });
            }
            else
            {
                await this.BindingContext.NavigateToFilterPhotoPage();
            }
        }

        /// <summary>
        /// Clearing RightCommand makes further taps on the bar do nothing while the loading
        /// indicator is shown.
        /// </summary>
        private void LoadingNavigationBar()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.navigationBarConfiguration.RightCommand = null;
                    this.navigationBarConfiguration.RightAction = NavigationAction.Loading;
                    this.navigationBarConfiguration.Configure(this.NavigationBar);
                });
            }
            else
            {
                this.navigationBarConfiguration.RightCommand = null;
                this.navigationBarConfiguration.RightAction = NavigationAction.Loading;
                this.navigationBarConfiguration.Configure(this.NavigationBar);
            }
        }

        /// <summary>
        /// Restores the Next action and command set aside by LoadingNavigationBar, so the user can
        /// try again after a crop yields nothing.
        /// </summary>
        private void StopLoadingNavigationBar()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.navigationBarConfiguration.RightCommand = this.NextCommand;
                    this.navigationBarConfiguration.RightAction = NavigationAction.Next;
                    this.navigationBarConfiguration.Configure(this.NavigationBar);
                });
            }
            else
            {
                this.navigationBarConfiguration.RightCommand = this.NextCommand;
                this.navigationBarConfiguration.RightAction = NavigationAction.Next;
                this.navigationBarConfiguration.Configure(this.NavigationBar);
            }
        }

        /// <summary>
        /// In multi-select, saves the scale state and crops the outgoing image at the old index
        /// before moving the index to the tapped image. If the tapped image is selected and already
        /// has a stored crop, those bytes become its CroppedSource.
        /// </summary>
        private void OnThumbnailTap(object sender, ItemTappedEventArgs e)
        {
            this.vm = (sender as FlowListView)?.BindingContext as ISPublishChoosePhotoViewModel;
            if (this.vm == null)
            {
                return;
            }

            var imageLazyTapped = e.Item as ImageLazy;
            if (imageLazyTapped == null)
            {
                return;
            }

            if (this.vm.IsMultiSelectActive)
            {
                ImageLazy currentImage = this.vm.Images[this.lastImageTappedIndex];
                currentImage.IsScaled = this.CropperView.IsScaled;
                this.CropperView.CropImage(this.lastImageTappedIndex, currentImage.IsSelected);

                this.lastImageTappedIndex = this.vm.Images.IndexOf(imageLazyTapped);
                if (imageLazyTapped.IsSelected && this.vm.CroppedImages.ContainsKey(this.lastImageTappedIndex))
                {
                    this.vm.CroppedImages.TryGetValue(this.lastImageTappedIndex, out byte[] value);
                    imageLazyTapped.CroppedSource = value;
                }
            }

            // Switching the main image is started without waiting for it to finish.
            this.vm.SetMainImageAsync(imageLazyTapped).ConfigureAwait(false);

            // The cropper's scale flag is cleared for the new image, and AlternateCenter is
            // applied when the image was scaled on an earlier visit.
            this.CropperView.IsScaled = false;
            if (imageLazyTapped.IsScaled)
            {
                this.CropperView.AlternateCenter();
            }
        }

        /// <summary>
        /// Toggles multi-select through the view model. Entering it gives the cropper a fresh,
        /// empty crop store; leaving it clears every image's selected and tapped flags and any
        /// stored crops. Any exception thrown here is swallowed.
        /// </summary>
        private void OnMultiSelectTap(object sender, EventArgs e)
        {
            try
            {
                this.vm = (sender as ContentView)?.BindingContext as ISPublishChoosePhotoViewModel;
                if (this.vm == null)
                {
                    return;
                }

                this.vm.MultiSelectCommandHandler();
                if (this.vm.IsMultiSelectActive)
                {
                    this.CropperView.CroppedImages = new Dictionary<int, byte[]>();
                }
                else
                {
                    foreach (ImageLazy imageLazy in this.vm.Images)
                    {
                        imageLazy.IsSelected = false;
                        imageLazy.IsTapped = false;
                    }

                    if (this.CropperView.CroppedImages.IsNotNullOrEmpty())
                    {
                        this.CropperView.CroppedImages.Clear();
                    }
                }

                if (!this.vm.Images.IsNullOrEmpty())
                {
                    // After either toggle, the first image becomes the main image, if there is
                    // one.
                    this.vm.SetMainImageAsync(this.vm.Images[0]).ConfigureAwait(false);
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
