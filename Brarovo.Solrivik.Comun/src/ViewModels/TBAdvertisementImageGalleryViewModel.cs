/*
 * Backs an image gallery screen where one image is previewed and cropped, and images can be
 * deleted or marked as favorite. The caller fills Images and TappedImage. CropView must be
 * assigned before Init or before any non-null PreviewImage, because the PreviewImage setter copies
 * the image bytes into it. Init sets the title and picks the first preview. The commands then
 * change the preview, write the cropped bytes back with Dirty set, remove the previewed image
 * while keeping a favorite, or move the favorite flag to another image.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.ViewModels
{
    public class TBAdvertisementImageGalleryViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Starts as an empty collection, so Init and the title can count it before the caller
        /// supplies any images.
        /// </summary>
        private ObservableCollection<GalleryImage> _images = new ObservableCollection<GalleryImage>();
        private string navigationBarTitle;
        private GalleryImage previewImage;
        private ICommand previewImageCommand;
        private ICommand saveCommand;
        private ICommand deleteCommand;
        private ICommand favoriteCommand;
        /// <summary>
        /// Starts true and turns false once the last image is deleted, after which the Save handler
        /// does nothing.
        /// </summary>
        private bool formEnabled = true;

        /// <summary>
        /// Index of the image Init previews first. It is 0 by default, and a negative value makes
        /// Init preview the last image instead.
        /// </summary>
        public int TappedImage { get; set; }
        public CropView CropView { get; set; }

        public string NavigationBarTitle
        {
            get => navigationBarTitle;
            set => SetProperty(ref navigationBarTitle, value);
        }

        public ObservableCollection<GalleryImage> Images
        {
            get => _images;
            set => SetProperty(ref _images, value);
        }

        public GalleryImage PreviewImage
        {
            get => previewImage;
            set
            {
                SetProperty(ref previewImage, value);
                // A null image leaves the crop view's bytes as they were; this happens when the
                // last image has been deleted.
                if (value != null)
                {
                    CropView.ImageAsBytes = value.ImageAsBytes;
                }
            }
        }

        public bool FormEnabled
        {
            get => formEnabled;
            set => SetProperty(ref formEnabled, value);
        }

        public ICommand PreviewImageCommand
        {
            get => previewImageCommand;
            set => SetProperty(ref previewImageCommand, value);
        }

        public ICommand SaveCommand
        {
            get => saveCommand;
            set => SetProperty(ref saveCommand, value);
        }

        public ICommand DeleteCommand
        {
            get => deleteCommand;
            set => SetProperty(ref deleteCommand, value);
        }

        public ICommand FavoriteCommand
        {
            get => favoriteCommand;
            set => SetProperty(ref favoriteCommand, value);
        }

        #endregion

        #region Constructor

        public TBAdvertisementImageGalleryViewModel()
        {
            // The preview command receives an image id string as its parameter, not a
            // GalleryImage.
            this.PreviewImageCommand = new Command<string>(this.PreviewImageChanged);

            this.SaveCommand = new Command(this.SaveCommandHandler);

            this.DeleteCommand = new Command(this.DeleteCommandHandler);

            this.FavoriteCommand = new Command(this.FavoriteCommandHandler);
        }
        #endregion

        #region methods

        public void Init()
        {
            UpdateNavigationTitle();
            // With no images, PreviewImage stays null and only the title is set.
            if (this.Images.Any())
            {
                if (this.TappedImage >= 0)
                {
                    this.PreviewImage = this.Images.ElementAt(this.TappedImage);
                }
                else
                {
                    this.PreviewImage = this.Images.LastOrDefault();
                }
            }
        }

        private void UpdateNavigationTitle()
        {
            // The title is the count followed by the singular resource when exactly one image
            // remains and the plural resource otherwise, passed through ToUpperCase; e.g. 3 images
            // give "3 " followed by the plural text.
            NavigationBarTitle = this.Images.Count().ToString() + " " + (this.Images.Count() == 1 ? TextResources.tda_pantalla_myAdvertisementsDetail_image : TextResources.tda_pantalla_myAdvertisementsDetail_images).ToUpperCase();
        }

        private void PreviewImageChanged(string imageId)
        {
            // Choosing the image that is already previewed does nothing; otherwise the first image
            // with that id becomes the preview, or null if no image matches.
            if (imageId != this.PreviewImage.ImageId)
            {
                this.PreviewImage = this.Images.FirstOrDefault(x => x.ImageId == imageId);
            }
        }

        void SaveCommandHandler()
        {
            if (this.FormEnabled)
            {
                // The crop is applied first and the cropped bytes are then written back into the
                // previewed image, marked to be sent again.
                this.CropView.OnCroppedImage();
                this.PreviewImage.ImageAsBytes = this.CropView.ImageAsBytes;
                this.PreviewImage.Dirty = true;
            }
        }

        void DeleteCommandHandler()
        {
            if (PreviewImage != null)
            {
                DeleteCurrentImage();
                // PreviewImage is null here only when the list has become empty, so the crop view
                // is hidden and saving is turned off.
                if (PreviewImage == null)
                {
                    this.CropView.IsVisible = false;
                    FormEnabled = false;
                }

                // Refreshed after the removal so the count in the title matches the images that
                // remain.
                UpdateNavigationTitle();
            }
        }

        public void DeleteCurrentImage()
        {
            // The index is taken before removal, so the image that slides into the same slot can
            // become the new preview.
            var index = this.Images.IndexOf(this.PreviewImage);
            this.Images.Remove(this.PreviewImage);
            // E.g. with [A, B, C] and B previewed, index 1 is still valid in [A, C], so C is
            // previewed. Deleting C leaves index 2 past the end of [A, B], so A is previewed
            // instead. An index of -1 also falls through to the first image.
            if (index >= 0 && index < this.Images.Count())
            {
                this.PreviewImage = this.Images.ElementAt(index);
            }
            else
            {
                this.PreviewImage = this.Images.FirstOrDefault();
            }

            // If the removed image held the favorite flag and no other image has it, the new
            // preview takes the flag, so a non-empty gallery keeps a favorite.
            if (!this.Images.Any(x => x.Favorite) && this.PreviewImage != null)
            {
                this.PreviewImage.Favorite = true;
            }
        }

        void FavoriteCommandHandler()
        {
            if (PreviewImage != null)
            {
                // Unfavoriting passes the flag to the first image in the list. When the preview is
                // itself the first image, it ends up favorite again.
                if (PreviewImage.Favorite)
                {
                    PreviewImage.Favorite = false;
                    Images.FirstOrDefault().Favorite = true;
                }
                else
                {
                    // Favoriting clears the first image found with the flag before setting it on
                    // the preview, so the flag moves rather than being added.
                    var previousFavorite = this.Images.FirstOrDefault(x => x.Favorite);
                    if (previousFavorite != null)
                    {
                        previousFavorite.Favorite = false;
                    }
                    PreviewImage.Favorite = true;
                }
                
            }
        }
        #endregion
    }
}
