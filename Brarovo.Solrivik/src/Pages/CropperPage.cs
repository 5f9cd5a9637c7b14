/*
 * Runs a modal crop step and returns its outcome to the caller as a task. CropImage writes the
 * bytes to a uniquely named temporary file, pushes a CropperPage over the main page and awaits a
 * TaskCompletionSource. The accept, cancel and back paths complete that source through CloseAsync.
 * The temporary file is deleted once the task finishes, whatever its outcome.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Crops a photo (the profile photo): shows it in a CropperView over the current page; accept
    /// gives the image inside the frame, cancel gives null.
    /// </summary>
    public class CropperPage : ContentPage
    {
        /// <summary>
        /// Completed once: the first of accept, cancel or back sets the result, and later attempts
        /// are ignored, so the modal is popped only once.
        /// </summary>
        readonly TaskCompletionSource<byte[]> result = new TaskCompletionSource<byte[]>();
        readonly CropperView cropperView;

        /// <summary>
        /// Private, so pages are made only by CropImage, which owns the temporary file at filePath.
        /// </summary>
        CropperPage(string filePath)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.Black;

            cropperView = new CropperView { FilePath = filePath, VerticalOptions = LayoutOptions.FillAndExpand };

            var acceptButton = new InetButtonBlack { Text = TextResources.accept, StyleId = "AcceptButton" };
            acceptButton.Clicked += async (sender, e) =>
            {
                cropperView.CropImage();
                await CloseAsync(cropperView.CroppedImage);
            };

            var cancelButton = new InetButtonBlack { Text = TextResources.cancel, StyleId = "CancelButton" };
            cancelButton.Clicked += async (sender, e) => await CloseAsync(null);

            Content = new StackLayout
            {
                Children =
                {
                    cropperView,
                    new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { cancelButton, acceptButton } }
                }
            };
        }

        /// <summary>
        /// The cropped image, or null when the user cancels (or goes back).
        /// </summary>
        public static async Task<byte[]> CropImage(byte[] image)
        {
            var filePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(filePath, image);

            var page = new CropperPage(filePath);
            await Application.Current.MainPage.Navigation.PushModalAsync(page);
            try
            {
                return await page.result.Task;
            }
            finally
            {
                File.Delete(filePath);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the platform from popping the page itself; CloseAsync pops it
            // after setting a null result, and the call is not awaited.
            CloseAsync(null).ConfigureAwait(false);
            return true;
        }

        async Task CloseAsync(byte[] image)
        {
            if (result.TrySetResult(image))
            {
                await Navigation.PopModalAsync();
            }
        }
    }
}
