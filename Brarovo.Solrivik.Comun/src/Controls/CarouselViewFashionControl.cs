namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// The carousel of the Fashion detail pages; a separate type so styles and renderers can
    /// target it alone.
    /// </summary>
    public class CarouselViewFashionControl : CarouselViewControl
    {
    }
}
