/*
 * A Label subclass that carries extra HTML-display settings as bindable properties, so each can be
 * set in XAML, bound or styled like any built-in Label property. Every property is a plain wrapper
 * over GetValue and SetValue on its static BindableProperty, and the class itself adds no drawing
 * or parsing.
 */
using Brarovo.Solrivik.Comun.Enums;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class HtmlLabelTitle : Label
    {
        /// <summary>
        /// Defaults to false; like the other flags here, the value is only stored, and any effect
        /// comes from whatever reads it.
        /// </summary>
        public static readonly BindableProperty DrawOnMainThreadInIOSProperty =
      BindableProperty.Create(nameof(DrawOnMainThreadInIOS), typeof(bool), typeof(HtmlLabelTitle), default(bool));

        public bool DrawOnMainThreadInIOS
        {
            get => (bool)GetValue(DrawOnMainThreadInIOSProperty);
            set => SetValue(DrawOnMainThreadInIOSProperty, value);
        }

        /// <summary>
        /// A separate property from the Label's own TextColor, defaulting to Color.Black, so
        /// setting TextColor leaves this value unchanged.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(HtmlLabelTitle), Color.Black);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        /// <summary>
        /// Defaults to 0, the int default; there is no range check, so a negative value is stored
        /// as given.
        /// </summary>
        public static readonly BindableProperty LinesProperty =
            BindableProperty.Create(nameof(Lines), typeof(int), typeof(HtmlLabelTitle), default(int));

        public int Lines
        {
            get => (int)GetValue(LinesProperty);
            set => SetValue(LinesProperty, value);
        }

        public static readonly BindableProperty IsClickableProperty =
            BindableProperty.Create(nameof(IsClickable), typeof(bool), typeof(HtmlLabelTitle), default(bool));

        public bool IsClickable
        {
            get => (bool)GetValue(IsClickableProperty);
            set => SetValue(IsClickableProperty, value);
        }

        /// <summary>
        /// Unlike the other settings, which start at their type's default, this one starts at
        /// ModeCompact.
        /// </summary>
        public static readonly BindableProperty HtmlOptionsAndroidProperty =
            BindableProperty.Create(nameof(HtmlOptionsAndroid), typeof(HtmlOptionsForAndroidType), typeof(HtmlLabelTitle), HtmlOptionsForAndroidType.ModeCompact);

        public HtmlOptionsForAndroidType HtmlOptionsAndroid
        {
            get => (HtmlOptionsForAndroidType)GetValue(HtmlOptionsAndroidProperty);
            set => SetValue(HtmlOptionsAndroidProperty, value);
        }

        public static readonly BindableProperty MayusHtmlTextProperty =
            BindableProperty.Create(nameof(MayusHtmlText), typeof(bool), typeof(HtmlLabelTitle), default(bool));

        public bool MayusHtmlText
        {
            get => (bool)GetValue(MayusHtmlTextProperty);
            set => SetValue(MayusHtmlTextProperty, value);
        }

        /// <summary>
        /// Defaults to 1.0f rather than 0, so an unset control does not report a spacing of zero.
        /// </summary>
        public static readonly BindableProperty LineSpacingProperty =
            BindableProperty.Create(nameof(LineSpacing), typeof(float), typeof(HtmlLabelTitle), 1.0f);

        public float LineSpacing
        {
            get => (float)GetValue(LineSpacingProperty);
            set => SetValue(LineSpacingProperty, value);
        }
    }
}
