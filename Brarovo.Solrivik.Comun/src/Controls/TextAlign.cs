/*
 * Each value sums a horizontal bit (1, 2, 4) and a vertical bit (8, 16, 32), e.g. RightBottom 36 =
 * 4 + 32.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public enum TextAlign
    {
        LeftTop = 9,
        LeftCenter = 17,
        LeftBottom = 33,
        CenterTop = 10,
        Middle = 18,
        CenterBottom = 34,
        RightTop = 12,
        RightCenter = 20,
        RightBottom = 36
    }
}
