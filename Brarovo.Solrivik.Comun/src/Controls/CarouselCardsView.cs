namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Card carousel (swiping through SelectedIndex) used for detail pages that page sideways.
    /// </summary>
    public class CarouselCardsView : PanCardView.CarouselView
    {
    }
}
