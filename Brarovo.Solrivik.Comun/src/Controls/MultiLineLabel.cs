using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Label limited to a number of lines. Lines 0 leaves the label unlimited.
    /// </summary>
    public class MultiLineLabel : Label
    {
        public static readonly BindableProperty LinesProperty = BindableProperty.Create(
            nameof(Lines), typeof(int), typeof(MultiLineLabel), 0,
            propertyChanged: (b, o, n) => ((MultiLineLabel)b).MaxLines = (int)n > 0 ? (int)n : -1);

        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }
    }
}
