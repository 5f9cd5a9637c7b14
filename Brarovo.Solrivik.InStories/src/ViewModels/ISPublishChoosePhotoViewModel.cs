/*
 * Pages through the device gallery into Images and tracks the tapped image, which is shown in the
 * cropper. Init starts the first load, which also initializes the gallery service and shows the
 * first image; later pages load as thumbnails near the end of the list appear. LoadImagesAsync is
 * guarded by IsBusy and allImagesLoaded, so overlapping or finished loads return at once.
 * CroppedImage and CroppedImages are filled from outside and read only by
 * NavigateToFilterPhotoPage, which chooses the single-photo or multi-photo filter page. Toggling
 * multi-select discards all crops collected so far.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// Picks one photo, or several in multi-select, from the device's gallery; the cropper gives
    /// back the cropped bytes, which go on to the filter page.
    /// </summary>
    public class ISPublishChoosePhotoViewModel : ISBaseViewModel
    {
        /// <summary>
        /// Also marks the end of the gallery: a page shorter than this ends loading.
        /// </summary>
        private const int PAGE_SIZE = 40;

        private readonly IImageStoredService imageStoredService = DependencyService.Get<IImageStoredService>();
        /// <summary>
        /// Once true, no further page is requested for the life of this view model.
        /// </summary>
        private bool allImagesLoaded;

        #region Properties
        private ObservableCollection<ImageLazy> images = new ObservableCollection<ImageLazy>();
        private ImageLazy mainImage;
        private object dataSource;
        private string fileName;
        private byte[] croppedImage;
        /// <summary>
        /// Keys are image indexes; on navigation the crops are ordered by key, not by insertion.
        /// </summary>
        private Dictionary<int, byte[]> croppedImages = new Dictionary<int, byte[]>();
        private bool isMultiSelectActive;

        public ObservableCollection<ImageLazy> Images
        {
            get => images;
            set => SetProperty(ref images, value);
        }

        /// <summary>
        /// The image shown in the cropper: its loader, or its file when it has one.
        /// </summary>
        public object DataSource
        {
            get => dataSource;
            set => SetProperty(ref dataSource, value);
        }

        public string FileName
        {
            get => fileName;
            set => SetProperty(ref fileName, value);
        }

        /// <summary>
        /// Set by the cropper.
        /// </summary>
        public byte[] CroppedImage
        {
            get => croppedImage;
            set => SetProperty(ref croppedImage, value);
        }

        /// <summary>
        /// Set by the cropper in multi-select: the crop of each selected image, by index.
        /// </summary>
        public Dictionary<int, byte[]> CroppedImages
        {
            get => croppedImages;
            set => SetProperty(ref croppedImages, value);
        }

        public bool IsMultiSelectActive
        {
            get => isMultiSelectActive;
            set => SetProperty(ref isMultiSelectActive, value);
        }
        #endregion

        #region Commands
        public ICommand ThumbnailAppearingCommand { get; }
        public ICommand TakePhotoCommand { get; }
        public ICommand VideoCommand { get; }
        #endregion

        public ISPublishChoosePhotoViewModel()
        {
            ThumbnailAppearingCommand = new Command<ImageLazy>(image => ThumbnailAppearingAsync(image).ConfigureAwait(false));
            TakePhotoCommand = new Command(() => PushAsync(new ISPublishTakePhotoPage { BindingContext = new ISPublishTakePhotoViewModel() }).ConfigureAwait(false));
            VideoCommand = new Command(() => PushAsync(new ISPublishRecordVideo { BindingContext = new ISPublishRecordVideoViewModel() }).ConfigureAwait(false));
        }

        /// <summary>
        /// Loads the first page of the gallery the first time the page shows.
        /// </summary>
        public void Init()
        {
            // Returning to a page that already holds images loads nothing; an empty list retries,
            // unless an earlier load already found the gallery empty.
            if (Images.Count == 0)
            {
                LoadImagesAsync(true).ConfigureAwait(false);
            }
        }

        public void Finish()
        {
            // Clears IsBusy unconditionally, so the next load is not refused by its busy check.
            IsBusy = false;
        }

        public Task SetMainImageAsync(ImageLazy image)
        {
            if (image == null)
                return Task.CompletedTask;

            // Only one image is marked tapped at a time.
            if (mainImage != null)
                mainImage.IsTapped = false;

            mainImage = image;
            image.IsTapped = true;
            if (IsMultiSelectActive)
            {
                // In multi-select a tap also selects the image; nothing here ever deselects it.
                image.IsSelected = true;
            }

            FileName = image.FileName;
            // An image that already has a cropped source shows that source instead of reloading
            // the original.
            DataSource = image.CroppedSource != null ? (object)image.CroppedSource : image.GetImageLoader();
            return Task.CompletedTask;
        }

        public void MultiSelectCommandHandler()
        {
            IsMultiSelectActive = !IsMultiSelectActive;
            // A new dictionary is created on every toggle, both on and off, so any earlier crops
            // are lost.
            CroppedImages = new Dictionary<int, byte[]>();
        }

        public async Task NavigateToFilterPhotoPage()
        {
            try
            {
                if (IsMultiSelectActive)
                {
                    // Crops are sorted by index and nulls dropped: keys {3: a, 0: b, 5: null} give
                    // [b, a], so the two-photo page opens. With no crops nothing opens.
                    var photos = CroppedImages.OrderBy(c => c.Key).Select(c => c.Value).Where(v => v != null).ToList();
                    if (photos.Count == 1)
                    {
                        await PushAsync(new ISPublishFilterPhotoPage { BindingContext = new ISPublishFilterPhotoViewModel(photos[0]) });
                    }
                    else if (photos.Count > 1)
                    {
                        await PushAsync(new ISPublishFilterPhotosPage { BindingContext = new ISPublishFilterPhotosViewModel(photos) });
                    }
                }
                else if (CroppedImage != null)
                {
                    await PushAsync(new ISPublishFilterPhotoPage { BindingContext = new ISPublishFilterPhotoViewModel(CroppedImage) });
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task LoadImagesAsync(bool first)
        {
            try
            {
                if (IsBusy || allImagesLoaded)
                    return;

                IsBusy = true;
                if (first)
                {
                    // The gallery service is initialized only on the first load, before any page
                    // is read.
                    imageStoredService.Initialize(true);
                }

                // The offset is the current list length: with 80 images loaded, the next request
                // starts at 80 and asks for 40.
                var page = await imageStoredService.GetImagesAsync(Images.Count, PAGE_SIZE);
                // For example, 40 items means more may follow, while 25 items or a null reply ends
                // loading.
                if (page == null || page.Count < PAGE_SIZE)
                {
                    allImagesLoaded = true;
                }

                if (page != null && page.Count > 0)
                {
                    // Thumbnails are requested for the new range while Images.Count still holds
                    // the old length, so the start index matches the first new item.
                    imageStoredService.CreateThumbnailsImagesAndVideos(Images.Count, page.Count);
                    foreach (ImageLazy image in page)
                    {
                        Images.Add(image);
                    }
                }

                if (first && Images.Count > 0)
                {
                    // Only the first load selects an image, and only when the gallery returned at
                    // least one.
                    await SetMainImageAsync(Images[0]);
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The gallery is read page by page as its last thumbnails come into view.
        /// </summary>
        private Task ThumbnailAppearingAsync(ImageLazy image)
        {
            // The next page is loaded when one of the last four thumbnails appears; with 40
            // images, indexes 36 to 39 trigger it.
            if (image != null && Images.IndexOf(image) >= Images.Count - 4)
            {
                return LoadImagesAsync(false);
            }
            return Task.CompletedTask;
        }
    }
}
