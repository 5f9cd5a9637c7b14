// Stand-in for the Xamarin.FFImageLoading.Transformations package (not served here): transformations as value holders.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    // Shows the image cut to a circle, with a border of the given size and colour.
    public class CircleTransformation : ITransformation
    {
        public CircleTransformation()
        {
        }

        public CircleTransformation(double borderSize, string borderHexColor)
        {
            BorderSize = borderSize;
            BorderHexColor = borderHexColor;
        }

        public double BorderSize { get; set; }

        public string BorderHexColor { get; set; }
    }

    // Shows the image with rounded corners of the given radius.
    public class RoundedTransformation : ITransformation
    {
        public double Radius { get; set; }
    }

    // Shows a zoomed, shifted part of the image; CropHeightRatio is the height / width of the part kept
    // (1, a square, unless set).
    public class CropTransformation : ITransformation
    {
        public CropTransformation()
        {
        }

        public CropTransformation(double zoomFactor, double xOffset, double yOffset)
        {
            ZoomFactor = zoomFactor;
            XOffset = xOffset;
            YOffset = yOffset;
        }

        public double ZoomFactor { get; set; } = 1;

        public double XOffset { get; set; }

        public double YOffset { get; set; }

        public double CropHeightRatio { get; set; } = 1;
    }
}
