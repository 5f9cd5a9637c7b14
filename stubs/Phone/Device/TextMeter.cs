// The phone's text measuring (ITextMeter, which the app's pages and the Android head's renderers use to measure
// text with the device's fonts; no part implements it). The phone's only font sets a character in 0.55 x the font
// size and a line in 1.2 x the font size (Platform's 8 x 20 units at the default 14).
using System;
using System.Linq;
using Brarovo.Solrivik.Comun.Services;

namespace Solrivik.Phone.Droid
{
    public class TextMeter : ITextMeter
    {
        // The height the text takes when wrapped to width.
        public double MeasureTextSize(string text, double width, double fontSize, string fontName = null)
        {
            return GetLineCount(text, width, fontSize, fontName) * fontSize * 1.2;
        }

        // The phone's font gives every character the same width, so any letter measures for all.
        public string GenerateRepeatedCharacter(int count) => new string('a', Math.Max(0, count));

        public int GetLineCount(string text, double width, double fontSize, string fontName = null)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            int perLine = Math.Max(1, (int)(width / (fontSize * 0.55)));
            return text.Replace("\r\n", "\n").Split('\n').Sum(line => Math.Max(1, (line.Length + perLine - 1) / perLine));
        }
    }
}
