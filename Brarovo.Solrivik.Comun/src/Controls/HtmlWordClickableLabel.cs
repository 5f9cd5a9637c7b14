namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Modelo que representa las posiciones de una palabra de un texto clicable en UWP
    /// </summary>
    public class HtmlWordClickableLabel : HtmlLabelContent
    {
        /// <summary>
        /// Adds no members; it exists as a distinct type of HtmlLabelContent.
        /// </summary>
        public HtmlWordClickableLabel()
        {
        }
    }
}
