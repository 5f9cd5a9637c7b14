using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.ViewModels;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// Images of the zoomable carousel (CarouselImagesPage), opened at the tapped one.
    /// </summary>
    public class CarouselImagesViewModel : BaseViewModel
    {
        private IList<string> images;
        private int currentPosition;
        private double imageWidth;

        public IList<string> Images
        {
            get => images;
            set => SetProperty(ref images, value);
        }

        public int CurrentPosition
        {
            get => currentPosition;
            set => SetProperty(ref currentPosition, value);
        }

        /// <summary>
        /// Width of each image: the screen width, set by the page.
        /// </summary>
        public double ImageWidth
        {
            get => imageWidth;
            set => SetProperty(ref imageWidth, value);
        }

        /// <param name="images">The images' addresses.</param>
        /// <param name="selectedImage">The tapped image; the carousel opens at it (at the first one when it is not in the list).</param>
        public CarouselImagesViewModel(IEnumerable<string> images, string selectedImage) : base(null)
        {
            Images = images?.ToList() ?? new List<string>();
            CurrentPosition = System.Math.Max(0, Images.IndexOf(selectedImage));
        }
    }
}
