/*
 * Builds one Button and binds its text, text color, border color, image and command to this view's
 * own bindable properties, with this view as the binding source. Values set or bound on the view
 * therefore pass straight through to the inner button, and the view adds no behavior of its own
 * beyond that wiring.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.ContentViews
{
    /// <summary>
    /// Button with an image before its text, inside a border of BorderColor. Tapping it runs
    /// ButtonCommand.
    /// </summary>
    public class TextImageButton : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TextImageButton), null);

        /// <summary>
        /// Color.Default leaves the text and the border at the button's platform colors until a
        /// page sets them.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TextImageButton), Color.Default);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(TextImageButton), Color.Default);

        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(ImageSource), typeof(TextImageButton), null);

        public static readonly BindableProperty ImageSizeProperty =
            BindableProperty.Create(nameof(ImageSize), typeof(double), typeof(TextImageButton), -1d);

        public static readonly BindableProperty ButtonCommandProperty =
            BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(TextImageButton), null);

        public TextImageButton()
        {
            // The transparent background lets the container show through, so the only outline
            // drawn is the border, one unit wide, in BorderColor.
            var button = new Button { BackgroundColor = Color.Transparent, BorderWidth = 1 };
            button.SetBinding(Button.TextProperty, new Binding(nameof(Text), source: this));
            button.SetBinding(Button.TextColorProperty, new Binding(nameof(TextColor), source: this));
            button.SetBinding(Button.BorderColorProperty, new Binding(nameof(BorderColor), source: this));
            button.SetBinding(Button.ImageSourceProperty, new Binding(nameof(Image), source: this));
            // The button's enabled state follows ButtonCommand.CanExecute. No CommandParameter is
            // bound, so the command always runs with a null parameter.
            button.SetBinding(Button.CommandProperty, new Binding(nameof(ButtonCommand), source: this));
            Content = button;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// Width and height of the image.
        /// </summary>
        public double ImageSize
        {
            get { return (double)GetValue(ImageSizeProperty); }
            set { SetValue(ImageSizeProperty, value); }
        }

        public ICommand ButtonCommand
        {
            get { return (ICommand)GetValue(ButtonCommandProperty); }
            set { SetValue(ButtonCommandProperty, value); }
        }
    }
}
