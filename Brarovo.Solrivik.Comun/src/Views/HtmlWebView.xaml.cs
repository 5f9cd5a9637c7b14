/*
 * WebView subclass that declares bindable properties for text content and how it is displayed,
 * each registered with nameof so the registered name follows its wrapper. The defaults are empty
 * content, not HTML, empty CSS, no font family or base URL, black text, size 15, Start alignment,
 * line spacing 1.5 and no iOS height recalculation. Each CLR wrapper only casts GetValue or calls
 * SetValue, so the stored value is whatever a binding or setter put there, with no checks.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Comun.Views
{
    public partial class HtmlWebView : WebView
    {
        /// <summary>
        /// The default is an empty string, not null, so an unset Content reads as "".
        /// </summary>
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(string), typeof(HtmlWebView), string.Empty);

        /// <summary>
        /// False by default, so Content is treated as not being HTML unless this is set.
        /// </summary>
        public static readonly BindableProperty IsHtmlProperty =
            BindableProperty.Create(nameof(IsHtml), typeof(bool), typeof(HtmlWebView), false);

        public static readonly BindableProperty CssStyleProperty =
            BindableProperty.Create(nameof(CssStyle), typeof(string), typeof(HtmlWebView), string.Empty);

        /// <summary>
        /// A null default means no font family is chosen unless one is set.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(HtmlWebView), null);

        /// <summary>
        /// Base address the page's relative links and images are read from.
        /// </summary>
        public static readonly BindableProperty BaseUrlProperty =
            BindableProperty.Create(nameof(BaseUrl), typeof(string), typeof(HtmlWebView), null);

        /// <summary>
        /// The type and the default both refer to Xamarin.Forms Color, and the default is black.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(HtmlWebView), Color.Black);

        /// <summary>
        /// Declared as int with a default of 15, so sizes are whole numbers here.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(int), typeof(HtmlWebView), 15);

        public static readonly BindableProperty HorizontalTextAlignmentProperty =
            BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(HtmlWebView), TextAlignment.Start);

        /// <summary>
        /// Off by default, so iOS height recalculation happens only when this is set to true.
        /// </summary>
        public static readonly BindableProperty RecalculateHeightInIOSProperty =
            BindableProperty.Create(nameof(RecalculateHeightInIOS), typeof(bool), typeof(HtmlWebView), false);

        /// <summary>
        /// Stored as float with 1.5f as its default, and the wrapper below casts to float.
        /// </summary>
        public static readonly BindableProperty LineSpacingProperty =
            BindableProperty.Create(nameof(LineSpacing), typeof(float), typeof(HtmlWebView), 1.5f);

        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public bool IsHtml
        {
            get { return (bool)GetValue(IsHtmlProperty); }
            set { SetValue(IsHtmlProperty, value); }
        }

        public string CssStyle
        {
            get { return (string)GetValue(CssStyleProperty); }
            set { SetValue(CssStyleProperty, value); }
        }

        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        public string BaseUrl
        {
            get { return (string)GetValue(BaseUrlProperty); }
            set { SetValue(BaseUrlProperty, value); }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public int FontSize
        {
            get { return (int)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public TextAlignment HorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }

        public float LineSpacing
        {
            get { return (float)GetValue(LineSpacingProperty); }
            set { SetValue(LineSpacingProperty, value); }
        }

        public bool RecalculateHeightInIOS
        {
            get { return (bool)GetValue(RecalculateHeightInIOSProperty); }
            set { SetValue(RecalculateHeightInIOSProperty, value); }
        }

        public HtmlWebView()
        {
            // Loads the XAML half of this partial class, so it must run before the XAML-defined
            // parts are used.
            InitializeComponent();
        }
    }
}
