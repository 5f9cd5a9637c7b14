/*
 * Label subclass that stores HTML display settings as bindable properties: text and link colours,
 * a line count, line spacing and iOS paragraph spacing, an Android HTML mode, an iOS main-thread
 * drawing option and a MayusHtmlText flag. The class does not act on these values itself. It also
 * exposes OnHtmlCreationFinished, which other code fires through RaiseOnHtmlCreationFinished.
 */
using System;

using Brarovo.Solrivik.Comun.Enums;

using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{

    public class HtmlLabelContent : Label
    {
        public static readonly BindableProperty DrawOnMainThreadInIOSProperty =
            BindableProperty.Create("DrawOnMainThreadInIOS", typeof(bool), typeof(HtmlLabelContent), false);
        /// <summary>
        /// Obliga a que en iOS el texto se procese en el hilo principal. No tiene uso en android.
        /// <br />
        /// Force the html text on the main thread in iOS. It doesn't work in android.
        /// </summary>
        public bool DrawOnMainThreadInIOS
        {
            get { return (bool)GetValue(DrawOnMainThreadInIOSProperty); }
            set { SetValue(DrawOnMainThreadInIOSProperty, value); }
        }


        /// <summary>
        /// This is a plain property rather than a bindable one, so it can be assigned but cannot be
        /// a binding target; it defaults to false.
        /// </summary>
        public bool FixHeightWhenDrawOnMainThreadInIOS
        {
            get;
            set;
        }

        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create("Color", typeof(Color), typeof(HtmlLabelContent), Color.Black);
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Defaults to 0 lines, and the class places no range on the value.
        /// </summary>
        public static readonly BindableProperty LinesProperty =
           BindableProperty.Create("Lines", typeof(int), typeof(HtmlLabelContent), default(int));
        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }

        public static readonly BindableProperty IsClickableProperty =
            BindableProperty.Create("IsClickable", typeof(bool), typeof(HtmlLabelContent), false);
        public bool IsClickable
        {
            get { return (bool)GetValue(IsClickableProperty); }
            set { SetValue(IsClickableProperty, value); }
        }

        /// <summary>
        /// Defaults to ModeCompact unless another HtmlOptionsForAndroidType value is set.
        /// </summary>
        public static readonly BindableProperty HtmlOptionsAndroidProperty =
            BindableProperty.Create("HtmlOptionsAndroid", typeof(HtmlOptionsForAndroidType), typeof(HtmlLabelContent), HtmlOptionsForAndroidType.ModeCompact);
        /// <summary>
        /// Only affect in android
        /// </summary>
        public HtmlOptionsForAndroidType HtmlOptionsAndroid
        {
            get { return (HtmlOptionsForAndroidType)GetValue(HtmlOptionsAndroidProperty); }
            set { SetValue(HtmlOptionsAndroidProperty, value); }
        }

        /// <summary>
        /// Off by default.
        /// </summary>
        public static readonly BindableProperty MayusHtmlTextProperty =
            BindableProperty.Create("MayusHtmlText", typeof(bool), typeof(HtmlLabelContent), false);
        public bool MayusHtmlText
        {
            get { return (bool)GetValue(MayusHtmlTextProperty); }
            set { SetValue(MayusHtmlTextProperty, value); }
        }

        /// <summary>
        /// The default spacing factors are floats: 1.0 for line spacing and 20 for the iOS
        /// paragraph spacing below.
        /// </summary>
        public static readonly BindableProperty LineSpacingProperty =
           BindableProperty.Create("LineSpacing", typeof(float), typeof(HtmlLabelContent), 1.0f);
        public float LineSpacing
        {
            get { return (float)GetValue(LineSpacingProperty); }
            set { SetValue(LineSpacingProperty, value); }
        }

        public static readonly BindableProperty ParagraphSpacingForiOSProperty =
           BindableProperty.Create("ParagraphSpacingForiOS", typeof(float), typeof(HtmlLabelContent), 20f);
        public float ParagraphSpacingForiOS
        {
            get { return (float)GetValue(ParagraphSpacingForiOSProperty); }
            set { SetValue(ParagraphSpacingForiOSProperty, value); }
        }

        /// <summary>
        /// Links default to Black, the same default as Color, so text and links share one colour
        /// until either is changed.
        /// </summary>
        public static readonly BindableProperty ColorLinksProperty =
            BindableProperty.Create("ColorLinks", typeof(Color), typeof(HtmlLabelContent), Color.Black);
        public Color ColorLinks
        {
            get { return (Color)GetValue(ColorLinksProperty); }
            set { SetValue(ColorLinksProperty, value); }
        }

        public event EventHandler OnHtmlCreationFinished;
        /// <summary>
        /// This is public so code outside the control can announce completion. The sender is this
        /// label, the arguments are EventArgs.Empty, and with no subscribers the call does nothing.
        /// </summary>
        public void RaiseOnHtmlCreationFinished()
        {
            OnHtmlCreationFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
