// Stand-in for the CardsView package (PanCardView, not served here): the cover-flow processors, which give the card scale.
namespace PanCardView.Processors
{
    public class BaseCoverFlowFrontViewProcessor
    {
        public double ScaleFactor { get; set; } = 1;
    }

    public class BaseCoverFlowBackViewProcessor
    {
        public double ScaleFactor { get; set; } = 1;
    }
}
