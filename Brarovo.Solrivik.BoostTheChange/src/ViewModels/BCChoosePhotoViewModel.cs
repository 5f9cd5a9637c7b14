/*
 * Loads the device's stored photos once, when the view model is built, and shows them. A chosen
 * photo is broadcast through MessagingCenter, and the page then closes; Cancel just closes.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// The photos of the device's library (iOS without full library access): the chosen one is
    /// sent back to the photo step and the page closes.
    /// </summary>
    public class BCChoosePhotoViewModel : BCBaseViewModel
    {
        private readonly IImageStoredService imageStoredService = DependencyService.Get<IImageStoredService>();

        /// <summary>
        /// Starts empty, so the grid binds to a collection before loading ends; loading then
        /// replaces the whole collection.
        /// </summary>
        private ObservableCollection<ImageLazy> images = new ObservableCollection<ImageLazy>();

        public ObservableCollection<ImageLazy> Images
        {
            get => images;
            set => SetProperty(ref images, value);
        }

        public ICommand SelectImageCommand { get; }

        public ICommand CancelCommand { get; }

        public BCChoosePhotoViewModel()
        {
            SelectImageCommand = new Command<ImageLazy>(SelectImageCommandHandler);
            CancelCommand = new Command(CancelCommandHandler);
            // Runs without being awaited, so the constructor returns before any photos arrive.
            LoadImages();
        }

        private async void LoadImages()
        {
            try
            {
                // The service is initialised before each read of its images.
                imageStoredService.Initialize();
                var storedImages = await imageStoredService.GetImagesAsync();
                // A null result becomes an empty list; a failure is only logged and leaves the
                // previous collection.
                Images = new ObservableCollection<ImageLazy>(storedImages ?? new ImageLazy[0]);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async void SelectImageCommandHandler(ImageLazy image)
        {
            if (image == null)
            {
                return;
            }
            // The message is sent before the page closes, so subscribers on this key get the
            // photo's ImageSource while the photo step is still below on the stack.
            MessagingCenter.Send(image.Source, "MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO_GALLERY");
            await Navigation.PopAsync(false);
        }

        private void CancelCommandHandler()
        {
            // The pop is not awaited, unlike the one after a selection.
            Navigation.PopAsync(false);
        }
    }
}
