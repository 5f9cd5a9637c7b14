namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// The camera page: the photo itself comes from the camera view; the view model keeps which
    /// framing grid overlay (portrait or landscape) is shown.
    /// </summary>
    public class ISPublishTakePhotoViewModel : ISBaseViewModel
    {
        private bool isGridVisible;
        private bool isGridLandscapeVisible;

        public bool IsGridVisible
        {
            get => isGridVisible;
            set => SetProperty(ref isGridVisible, value);
        }

        public bool IsGridLandscapeVisible
        {
            get => isGridLandscapeVisible;
            set => SetProperty(ref isGridLandscapeVisible, value);
        }

        public System.Windows.Input.ICommand ChangeGridVisibilityCommand { get; }

        public System.Windows.Input.ICommand ChangeGridVisibilityLandscapeCommand { get; }

        public ISPublishTakePhotoViewModel()
        {
            ChangeGridVisibilityCommand = new Xamarin.Forms.Command(ChangeGridVisibilityHandler);
            ChangeGridVisibilityLandscapeCommand = new Xamarin.Forms.Command(ChangeGridVisibilityLandscapeHandler);
        }

        public void ChangeGridVisibilityHandler()
        {
            IsGridVisible = !IsGridVisible;
        }

        public void ChangeGridVisibilityLandscapeHandler()
        {
            IsGridLandscapeVisible = !IsGridLandscapeVisible;
        }
    }
}
