using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Content drawn on a bookmark-shaped ribbon filled with FillColor; the platform renderer
    /// draws the ribbon.
    /// </summary>
    public class BookmarkView : ContentView
    {
        public static readonly BindableProperty FillColorProperty =
            BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(BookmarkView), Color.Default);

        public Color FillColor
        {
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }
    }
}
