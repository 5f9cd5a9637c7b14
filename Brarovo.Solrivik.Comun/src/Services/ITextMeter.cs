namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Measures text layout for a given width and font size. A null font name means the default
    /// font.
    /// </summary>
    public interface ITextMeter
    {
        double MeasureTextSize(string text, double width, double fontSize, string fontName = null);
        int GetLineCount(string text, double width, double fontSize, string fontName = null);

        /// <summary>
        /// A sample text of count characters, to measure the room a text of that length takes.
        /// </summary>
        string GenerateRepeatedCharacter(int count);
    }
}
